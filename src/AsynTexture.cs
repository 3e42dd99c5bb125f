/*
 * Loads one texture over WWW on a coroutine hosted by the shared AsynLoader.MasterInstance and
 * hands it, with its name, to a callback. Set must be called before either start method, because
 * it builds SourcePath and stores the name and callback. StartLoad runs Load, which in chained
 * mode counts itself in AsynLoader.CurrentCount and then starts Next or, at the end of the chain,
 * fires AllDoneCallBall. StatLoadTitle runs LoadTitle, which only loads and calls back and never
 * touches the counter or the chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AsynTexture : AsynLoader {
		private AsynTexture.LoadDoneCallBack CallBack;
		private string Name;

		public delegate void LoadDoneCallBack(string name, Texture2D texture);
		/// <summary>
		/// Passing false puts the loader in chained mode, where Load adds to
		/// AsynLoader.CurrentCount and the last link may fire the all-done callback.
		/// </summary>
		public AsynTexture(bool Single = true) {
				bSingleMode = Single;
		}

		public void Set(string path, string txtname, AsynTexture.LoadDoneCallBack txtcbk) {
				// Plain concatenation with no separator added, so path must end with its own; e.g.
				// "tex/" and "a.png" give "tex/a.png".
				SourcePath = path + txtname;
				Name = txtname;
				CallBack = txtcbk;
		}

		public override void StartLoad() {
				AsynLoader.MasterInstance.StartCoroutine(Load());
		}

		public void StatLoadTitle() {
		  AsynLoader.MasterInstance.StartCoroutine(LoadTitle());
		}

		/// <summary>
		/// On a WWW error the callback is skipped, but the counter and Next still run, so a failed
		/// link does not halt the rest of the chain.
		/// </summary>
		public override IEnumerator Load() {
				Debug.Log("SourcePath = " + SourcePath);
				assetsWWW = new WWW(SourcePath);
				yield return assetsWWW;

				if(assetsWWW.error != null)											//不要在这里卸载，有可能没能上传
				{
					Debug.LogError(" WWW Server not Conection " + assetsWWW.url);		//如果出错了，显示一下
				}
			   else if (CallBack != null) {
					CallBack.Invoke(Name, assetsWWW.texture);
			   }

				assetsWWW.Dispose();

				assetsWWW = null;

				//重新加载回来也要支持全部下载，调用done
				if(!bSingleMode)
					AsynLoader.CurrentCount++;

				if(Next == null)
				{
					//所有都下载成功了，主Loader初始话下载时，应传true
					if(!bSingleMode && AsynLoader.AllDoneCallBall != null)
					{
				 	 	AsynLoader.AllDoneCallBall();
					}
				}
				else
				{
					Next.StartLoad();
				}
		}

		public IEnumerator LoadTitle() {
		 		assetsWWW = new WWW(SourcePath);
				yield return assetsWWW;

				if(assetsWWW.error != null)											//不要在这里卸载，有可能没能上传
				{
					Debug.LogError(" WWW Server not Conection " + assetsWWW.url);		//如果出错了，显示一下
		   			yield break;															
				}

			   if (CallBack != null) {
					CallBack.Invoke(Name, assetsWWW.texture);
			   }

				assetsWWW.Dispose();

				assetsWWW = null;
		}

}
