/*
 * Shows a full-screen cross-promotion banner at startup and fetches the data for the next launch.
 * After one frame, unless ads are disabled, it reads the saved server reply from PlayerPrefs:
 * status, link and image id, each on its own line. It loads the cached image from persistent
 * storage and shows it only if the game is not yet running. It then queries the server; on an OK
 * reply it downloads the named image, saves it as PNG and stores the reply, so a new promo only
 * appears on a later start. Click and Close hide it and bring back the quit button.
 */
using UnityEngine;
using System.Collections;
using System.IO;
 
public class CrossPromo : BaseClass
{
		public static CrossPromo instance;

		public GameObject blocker;
		public BaseClass banner;
		public bool visible;

		public string link;

		public MyButton btnQuit;

		IEnumerator Start()
		{
			if(instance==null)
			{
				instance = this;
				DontDestroyOnLoad(gc);

				yield return 0;

				if(!MenuManager.adsDisabledReal)
				{
					string data = PlayerPrefs.GetString("CROSSPROMO",string.Empty);
					if(data!=string.Empty)
					{
						string[] parts = data.Replace("\r",string.Empty).Split('\n');
						// The cached image is used only if the saved reply says OK and its id
						// names a file directly inside persistentDataPath.
						if(parts[0]=="OK" && IsCacheFileName(parts[2]))
						{
							link = parts[1];
							string id = parts[2];

							blocker.SetActive(true);
							visible = true;
							btnQuit.gc.SetActive(false);

							WWW www = new WWW("file:"+Application.persistentDataPath+"/"+id+".png");
							yield return www;
							bool loaded=false;
							if(www.isDone)
							{
								if(string.IsNullOrEmpty(www.error))
								{
									if(Game.instance.running)
									{
										//抱歉，在載入過程中玩家就開始遊戲，用舊圖是正確的
									}
									else
									{
										loaded = true;
										banner.sc.sprite = Sprite.Create(www.texture,new Rect(0,0,www.texture.width,www.texture.height),new Vector2(0.5f,0.5f));
										banner.gc.SetActive(true);
									}
								}
							}
							// A failed load, or a game that is already running, restores the
							// blocker, the visible flag and the quit button.
							if(!loaded)
								{blocker.SetActive(false);visible = false;btnQuit.gc.SetActive(true);}
						}
					}

					bool done=false;
					int cnt=0;
					// The loop stops on the first OK reply, even if the image download that
					// follows fails. Errors and non-OK replies count as failures, and it gives up
					// after the sixth.
					while(!done)
					{
						WWW www = new WWW("http://www.promo-host.example/more/cross.php?platform=android&game="+MenuManager.instance.internalName);
						yield return www;

						if(string.IsNullOrEmpty(www.error))
						{
							string[] parts = www.text.Replace("\r",string.Empty).Split('\n');
							if(parts[0]=="OK")
							{
								done=true;
							}
						}

						if(done)
						{
							string id = www.text.Replace("\r",string.Empty).Split('\n')[2];
							if(IsCacheFileName(id))
							{
								WWW www2 = new WWW("http://www.promo-host.example/more/cross/"+id+".jpg");
								yield return www2;

								if(string.IsNullOrEmpty(www2.error))
								{
									if(File.Exists(Application.persistentDataPath+"/"+id+".png"))
									{
										File.Delete(Application.persistentDataPath+"/"+id+".png");
									}
	                // The downloaded image is re-encoded as PNG so it matches the id.png name that
	                // the startup load reads.
	                File.WriteAllBytes(Application.persistentDataPath+"/"+id+".png",www2.texture.EncodeToPNG());
									// The reply is saved only after the file is written, so the
									// stored id refers to an image on disk.
									PlayerPrefs.SetString("CROSSPROMO",www.text);
								}
							}
						}
						else
						{
							cnt++;
							if(cnt>5)
								done = true;
						}
					}
				}
			}
			else
			{
				Destroy(gc);
			}
		}

		/// <summary>
		/// Resolves id as a file name under persistentDataPath and accepts it only if its parent
		/// folder equals that folder. Ids such as "../x" or "a/b" therefore give false, and any
		/// exception from path parsing also gives false.
		/// </summary>
		private static bool IsCacheFileName(string id)
		{
			try
			{
				string baseDir = Path.GetFullPath(Application.persistentDataPath).TrimEnd(Path.DirectorySeparatorChar,Path.AltDirectorySeparatorChar);
				string path = Path.GetFullPath(Application.persistentDataPath+"/"+id+".png");
				return Path.GetDirectoryName(path)==baseDir;
			}
			catch(System.Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Hides the whole promo object, opens the stored link and shows the quit button again.
		/// </summary>
		public void Click()
		{
			gc.SetActive(false);
			Application.OpenURL(link);
			visible = false;
			btnQuit.gc.SetActive(true);
		}

		public void Close()
		{
			gc.SetActive(false);
			visible = false;
			btnQuit.gc.SetActive(true);
		}
}
