/*
 * Keeps one object that lasts across scene loads and holds the game tables, the player's save data
 * and per-play state. TryLoad finds that object by name, or creates it from a prefab whose Awake
 * does the loading. Awake and saveInstanceData both lock on instanceForLock. Saving happens when
 * the app loses focus and when it quits.
 */
using System;
using System.IO;
using UnityEngine;

public class GameDataInstance : MonoBehaviour {
	private const string GameDataInstanceName = "GameDataInstance";
	/// <summary>
	/// Set to the live instance in Awake, so that loading and saving never run at the same time.
	/// </summary>
	public static System.Object instanceForLock;
	
	private ApplicationData applicationData;
	private UserData userData;
	private GamePlayingData gamePlayingData;
	
	public GameDataInstance() {
	}
	
	public ApplicationData CurrentApplicationData {
		get {
			return applicationData;
		}
	}
	
	public GamePlayingData PlayingData {
		get {
			return gamePlayingData;
		}
	}
	
	public UserData CurrentData{
		get {
			return userData;
		}
	}

	/// <summary>
	/// Finds the object by the name that Awake assigns; if none exists, instantiating the prefab
	/// runs its Awake.
	/// </summary>
	public static GameDataInstance TryLoad() {
		GameObject gdIns = GameObject.Find(GameDataInstanceName);
		if (gdIns == null) {
			GameDataInstance gdi = Instantiate( Resources.Load("Prefabs/GameDataInstance", typeof(GameDataInstance)) ) as GameDataInstance;
			gdi.name = GameDataInstanceName;
			return gdi;
		} else {
			return gdIns.GetComponent<GameDataInstance>();
		}
	}
	
	private void Awake() {
		// Keeps the object across scene changes, so TryLoad finds the same instance with its data
		// already loaded.
		DontDestroyOnLoad(this);
		
		instanceForLock = this;
		
		this.name = GameDataInstanceName;
		
		applicationData = new ApplicationData();
		
		// A Japanese system language loads the base tables; every other language loads the "_us"
		// tables and the English strings.
		switch (Application.systemLanguage) {
		case SystemLanguage.Japanese:
			applicationData.LoadApplicationData("XMLs/Mogumons/mogus", "XMLs/Foods/foods", "XMLs/Items/items");
			applicationData.LoadStringTable("PlainTexts/Localizable.ja.strings");
			break;
		default:
			applicationData.LoadApplicationData("XMLs/Mogumons/mogus_us", "XMLs/Foods/foods_us", "XMLs/Items/items_us");
			applicationData.LoadStringTable("PlainTexts/Localizable.en.strings");
			break;
		}

		userData = new UserData();
		ByteStorage byteStorage = new ByteStorage();

		lock(instanceForLock) {
			using( FileStream fileStream = FileIO.CreateInstance("savedata") ) {
				// Any failure while reading the main save falls back to "savedata_prev"; if that
				// also fails, InitData starts fresh data, and both errors are logged.
				try {
					byteStorage.Read(fileStream);
					userData.LoadData(byteStorage);
					userData.PreProcess();
					userData.DebugSetup();
				}
				catch (Exception e) {
					try {
						using( FileStream fileStreamPrev = FileIO.CreateInstance("savedata_prev") ) {
							byteStorage.Read(fileStreamPrev);
							userData.LoadData(byteStorage);
							userData.PreProcess();
							userData.DebugSetup();
							
							fileStreamPrev.Close();
						}
					}
					catch (Exception e2) {
						userData.InitData();
						Debug.Log(e2);
					}
					Debug.Log(e);
				}
				fileStream.Close ();
			}
		}

		Resources.UnloadUnusedAssets();

		gamePlayingData = new GamePlayingData();
		
		// 開始直後にやるとデッドロックした.
		GC.Collect ();
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// The current file is copied aside before it is overwritten, then that copy becomes
	/// "savedata_prev", so the backup holds the save from before this write.
	/// </summary>
	private void saveInstanceData() {
		lock(instanceForLock) {
			// 一時的に保存しておく.
			FileIO.CopyInstance("savedata", "tmp_savedata");
			
			ByteStorage byteStorage = new ByteStorage();
			using( FileStream fileStream = FileIO.CreateInstance("savedata") ) {
				userData.SaveData(byteStorage);
				byteStorage.Write(fileStream);
				fileStream.Flush ();
				fileStream.Close ();
			}

			FileIO.CopyInstance("tmp_savedata", "savedata_prev");
		}
	}
	
	/// <summary>
	/// Losing focus, for example when an external link opens, saves the data and hides ads;
	/// regaining focus restores the ads.
	/// </summary>
	private void OnApplicationFocus(bool b) {
		if (b) {
			AndroidAdMob.RestoreAds();
		} else {
			// 外部リンクとか.
			saveInstanceData();
			AndroidAdMob.HideAds();
		}
	}
	
	private void OnApplicationQuit() {
		saveInstanceData();
	}
};
