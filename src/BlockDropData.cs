
/// <summary>
/// One drop_data entry of a column: block or obstacle code and its rate in percent.
/// </summary>
public class BlockDropData
{
	private string _blockType;
	private bool _isobstacle;
	private int _rate;

	public BlockDropData(string __blockType, bool __isObstacle, string __rate)
	{
		_blockType = __blockType;
		_isobstacle = __isObstacle;
		_rate = int.Parse(__rate);
	}

	public string get_blockType() { return _blockType; }
	public bool get_isobstacle() { return _isobstacle; }
	public int get_rate() { return _rate; }
}
