using UnityEngine;

/// <summary>
/// Places the background at zeroPoint plus the camera's accumulated movement times a parallax
/// factor per axis; z is never changed.
/// </summary>
public class backgroundScroller : MonoBehaviour
{
    [SerializeField]
    private Vector3 zeroPoint;
	public Transform cam;
    public float parallaxFactorX;
    public float parallaxFactorY;

	private Vector3 lastCamPosition;   // 上一幀的相機的位置

    private Vector3 virtualCamPosition;    // 計算的虛擬相機的座標
    public Vector3 virtualBgPosition; // 計算的BG虛擬位置
    void Start ()
	{
        // 找不到主相機就嘗試自動連接
        if (cam == null)
			cam = Camera.main.transform;


		// 設定初始的記錄相機的座標
    	lastCamPosition = cam.position;
        // The virtual camera position starts at the real one, so the first frame's background
        // offset is the camera position times the factors.
        virtualCamPosition = cam.position;
        virtualBgPosition = transform.position;
    }

	 void LateUpdate ()
	{
		// 每一幀相機視角的改變位置
        Vector3 diff = cam.position - lastCamPosition;
        

        // 同步虛擬世界和現實相機的移動距離，這是虛擬世界相機的真實移動距離
        virtualCamPosition += diff;
        
        // 把位置距離乘以BG實際到相機的係數
        // 即背景原點到相機的移動距離
        // 計算每個BG的虛擬移動距離
        float x = virtualCamPosition.x * parallaxFactorX;
        float y = virtualCamPosition.y * parallaxFactorY;

        // 記錄下來每個背景的虛擬位置
        virtualBgPosition.x = x;
        virtualBgPosition.y = y;

        // 計算xy軸的移動距離，保持z軸不變
        transform.position = new Vector3(zeroPoint.x + virtualBgPosition.x, zeroPoint.y + virtualBgPosition.y,transform.position.z);

		// 替換被影像的原始位置
        lastCamPosition = cam.position;
		
		// 看起來有視覺差的原理實際上是，相機原始位置減1 到相機原始位置加1，背景移動距離相同，兩個背景如果深淺程度不一
		// 即使知道移動了2個單位，但是位置顯示一個在10的位置，一個在100的位置，而相機看得的結果卻都在原位，即當2變化，
		// 有的結果是10-8=2，有的是100-98=2，結果都是2但是看起來就是有視覺差，所有說他的原理是通過短暫的視覺差實現
	}

	/// <summary>
	/// Called when the world is shifted, so the shift is not read as camera movement and the
	/// background does not jump.
	/// </summary>
	public void Translate(Vector3 shiftOffset)
	{
		lastCamPosition += shiftOffset;
		zeroPoint += shiftOffset;
	}
}
