/*
 * Plays a sprite-sheet animation on a UITexture. Init loads the sheet asynchronously and sets the
 * frame size and interval, then Update moves the uvRect across the frame grid at fps frames per
 * second.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class TestFragmentAnim : MonoBehaviour {
	
	//声明帧图片的行列数========
	public int rowCount;   //图片的行数，自己定义，一定要准确    是X
	public int columCount;  //图片的列数
	
	public string uiName;
	// 定义一个变量用于记录当前显示的是哪一张图片
	int currentIndex;
	
	public UITexture tex;
	
	//声明每张图片的显示尺寸
	float itemWidth ;
	float itemHeight;		
	//声明每张图片的显示时间间隔
	float f ;
	float timeleft;  //计时器，记录从显示一张图片到现在的积累时间
	
	public float fps = 10;

	public void Init(int width,int high)
	{
		if(tex == null) tex = GetComponent<UITexture>();
		// rowCount is the number of frames across and columCount the number down. For example, 4
		// and 2 give cells of 0.25 by 0.5 in UV.
		itemWidth = 1f/rowCount;
		itemHeight = 1f/columCount;
		// fps is read only here, so a later change to it needs another Init.
		f = 1 / fps;
		
		var filename = GameGlobal.GetFullPath(uiName + ".png", false);
		AsynLoader.Init(GameMain.Instance, null);
		
		AsynTexture aTexture = new AsynTexture(false);
		aTexture.Set(filename,uiName+".png",(string name,Texture2D texture)=>{
			tex.mainTexture = texture;
			tex.SetDimensions(width,high);
			if(tex != null) tex.gameObject.SetActive(true);
		});
		aTexture.StatLoadTitle();
	}
	void Update()
	{
		if(columCount == 0 || rowCount == 0) return;
		if(tex == null) return;
		if(tex.mainTexture == null) return; 
		
		timeleft += Time.deltaTime;  //累加计时

		// 计算UV的偏移量，需要根据当前应该显示哪一张图片来计算其UV偏移值
		float uPiex = (currentIndex % rowCount) * itemWidth;//U值完全由rowCount决定,序号%rowCount*单元宽度
		// For example, with rowCount 4, frame 5 gives u = 1 * 0.25 and v = 5 / 4 = 1 row * 0.5.
		float vPiex = (currentIndex / rowCount)* itemHeight;//V值完全由行数决定,行*单元高度
		
		tex.uvRect = new Rect(uPiex,vPiex,itemWidth,itemHeight);//列，行，宽度，高度

		currentIndex = currentIndex % (rowCount * columCount);
		
		//如果累计时间timeleft大于或者等于显示每张图片的时间f，则表示应该显示下一帧图片了
		if (timeleft >= f)
		{
			// Reset to zero rather than reduced by f, so at most one frame advances per Update.
			timeleft = 0;  //清零计时器
			currentIndex ++;	 //记录序号加1
			
			if (currentIndex == (rowCount * columCount))  //如果超出了最后一帧的记录序号
			{
				currentIndex = 0;	 //重新赋为第一帧的记录序号
			}
		}
	}
}
