/*
 * Holds one level's definition built from string fields: numeric fields are parsed with int.Parse,
 * and the map, collect, bottom board and drop strings are kept as given.
 */
using UnityEngine;


public class GameModel
{
    public int gid;
    public int game_level;
    public string map_data;
    public int star_point_1;
    public int star_point_2;
    public int star_point_3;
    public int star_reward_1;
    public int star_reward_2;
    public int star_reward_3;
    public int moves;
    public int mission;
    public int mission_count;
    public string collect_data;
    public string bottom_board;
    public string drop_data;

    public GameModel(
        string _gid,
        string _game_level,
        string _map_data,
        string _star_point_1,
        string _star_point_2,
        string _star_point_3,
        string _star_reward_1,
        string _star_reward_2,
        string _star_reward_3,
        string _moves,
        string _mission,
        string _mission_count,
        string _collect_data,
        string _bottom_board,
        string _drop_data)
    {
        // int.Parse throws FormatException on non-numeric text, ArgumentNullException on null and
        // OverflowException outside the int range, and the object is then never created. The four
        // string fields are stored unchanged and may be null.
        gid = int.Parse (_gid);
        game_level = int.Parse (_game_level);
        map_data = _map_data;
        star_point_1 = int.Parse (_star_point_1);
        star_point_2 = int.Parse (_star_point_2);
        star_point_3 = int.Parse (_star_point_3);
        star_reward_1 = int.Parse (_star_reward_1);
        star_reward_2 = int.Parse (_star_reward_2);
        star_reward_3 = int.Parse (_star_reward_3);
        moves = int.Parse (_moves);
        mission = int.Parse (_mission);
        mission_count = int.Parse (_mission_count);
        collect_data = _collect_data;
        bottom_board = _bottom_board;
        drop_data = _drop_data;
    }
}
