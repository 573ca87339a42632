/*
 * Shown after account login, this dialog fills the name label and attaches a web image loader that
 * fetches the profile picture into the icon texture. SnsInfo must be set before Start runs. A
 * helper renders a camera once into a temporary render texture and reads its pixels into an RGB
 * texture, then restores the camera and active target.
 */
using UnityEngine;
using Util;
using Entity;

namespace Dialog
{
	public class AccountLoginSuccessPanel : BaseDialog
	{

		public UITexture AccountAssets;
		public UITexture FBIcon;
		public UILabel FBName;

		[HideInInspector]
		public SnsInfo SnsInfo;


		// Use this for initialization
		void Start ()
		{
			LoadWebImg loadWebImg = this.gameObject.AddComponent<LoadWebImg> ();
			loadWebImg.texture = FBIcon;
			loadWebImg.url = SnsInfo.userPic;

			FBName.text = SnsInfo.name;
		}

		Texture2D  CaptureCamera (Camera camera, Rect rect)
		{
			RenderTexture rt = new RenderTexture ((int)rect.width, (int)rect.height, 1);  
			camera.targetTexture = rt;  
			camera.Render ();  

			RenderTexture.active = rt;   

			Texture2D screenShot = new Texture2D ((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);    
			screenShot.ReadPixels (rect, 0, 0);    
			screenShot.Apply ();    

			// 重置相关参数   
			camera.targetTexture = null;    
			RenderTexture.active = null;  
			Destroy (rt);    

			// 最后将这些纹理数据成一个png图片文件   
			byte[] bytes = screenShot.EncodeToPNG ();

			return screenShot;
		}
	}
}
