/*
 * Scales a background sprite so it covers the tk2d camera's target resolution, and loads the stage
 * image that matches the selected level. Awake works out the scale once from the camera's native
 * and target resolutions; SetImage maps the level to an image number and swaps the
 * SpriteRenderer's sprite.
 */
using UnityEngine;

public class GameBackGround : MonoBehaviour
{
    private tk2dCamera _mainCamera = null;//게임을 찍는 메인 카메라 tk2d

	void Awake () {
        //현재 메인카메라 찾기
        _mainCamera = Camera.main.transform.GetComponent<tk2dCamera>();

        Vector2 nativeResolution = _mainCamera.NativeResolution;//네이티브 해상도 구하기
        Vector2 targetResolution = _mainCamera.TargetResolution;//만들려는 해상도
        
        // ratioX is the width the target would have at the native aspect ratio. Example: native
        // 640x960 and target 768x1024 give ratioX = 640*1024/960 ≈ 682.7 and ratioY = 960*768/640
        // = 1152.
        float ratioX = (nativeResolution.x * targetResolution.y) / nativeResolution.y;
        float ratioY = (nativeResolution.y * targetResolution.x) / nativeResolution.x;

        // Both axes get the same factor, so the aspect ratio is kept. In the example, 768 > 682.7,
        // so the scale grows by 768/682.7 = 1.125; the second branch is tested only when the first
        // fails.
        if (targetResolution.x > ratioX)
        {
            //GUIContent 양옆 스케일링
            transform.localScale = new Vector3(transform.localScale.x * (targetResolution.x / ratioX), transform.localScale.y * (targetResolution.x / ratioX), 1);
        }
        else if (targetResolution.y > ratioY)
        {
            //GUIContent 아래위 스케일링
            transform.localScale = new Vector3(transform.localScale.x * (targetResolution.y / ratioY), transform.localScale.y * (targetResolution.y / ratioY), 1);
        }
    }

    public void SetImage()
    {
        string imagePath = string.Empty;
               
        int imageIndex = 0;

        // Levels up to 10 use image 1; after that, every 15 levels advance one image. Example:
        // levels 11 to 25 give 2 and level 26 gives 3.
        if (GAME_DEFINE.SELECT_LEVEL <= 10)
            imageIndex = 1;
        else imageIndex = 2 + ((GAME_DEFINE.SELECT_LEVEL - 11) / 15);

        // Wraps the index back into 1 to 55. Example: 56 becomes 1, and 110 becomes 55.
        imageIndex -= (55 * ((imageIndex - 1) / 55));
        // From 32 upward, each odd index shares the image of the even number below it, so 33 shows
        // image 32 and 55 shows image 54.
        if (imageIndex == 33)
            imageIndex = 32;
        if (imageIndex == 35)
            imageIndex = 34;
        if (imageIndex == 37)
            imageIndex = 36;
        if (imageIndex == 39)
            imageIndex = 38;
        if (imageIndex == 41)
            imageIndex = 40;
        if (imageIndex == 43)
            imageIndex = 42;
        if (imageIndex == 45)
            imageIndex = 44;
        if (imageIndex == 47)
            imageIndex = 46;
        if (imageIndex == 49)
            imageIndex = 48;
        if (imageIndex == 51)
            imageIndex = 50;
        if (imageIndex == 53)
            imageIndex = 52;
        if (imageIndex == 55)
            imageIndex = 54;

        // Pads to three digits: 5 becomes "Bg_Stage005" and 32 becomes "Bg_Stage032".
        if (imageIndex < 10)
            imagePath = "Background/Stage/Bg_Stage00" + imageIndex.ToString();
        else imagePath = "Background/Stage/Bg_Stage0" + imageIndex.ToString();

        // Resources.Load returns null when no sprite exists at the path, and the renderer then
        // shows nothing.
        Sprite image = Resources.Load(imagePath, typeof(Sprite)) as Sprite;
        transform.GetComponent<SpriteRenderer>().sprite = image;
    }
}
