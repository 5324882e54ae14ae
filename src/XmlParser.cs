/*
 * Loads and saves the application settings as an XML file in the application files folder, using
 * DataContractSerializer. ReadXml replaces the caller's Settings through its ref parameter and
 * falls back to a fresh default Settings on any error. WriteXml overwrites the file and only logs
 * to the console when it fails. MainForm.Instance must exist before an XmlParser is built.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace MPlayer_FormVer{
	/// <summary>
	/// XMLSettingsファイルコンバーター
	/// </summary>
	public class XmlParser {

		//各ファイルのパスを指定
		private string xmlFilePath; //Settings.xmlのフルパス
		private string xmlFileName = "settings.xml";

		/// <summary>
		/// The path is fixed once here, so a later change to AppFilesPath does not affect this
		/// instance.
		/// </summary>
		public XmlParser(){ xmlFilePath = Path.Combine(MainForm.Instance.AppFilesPath, xmlFileName); }


		#region settings.xmlファイル読み取り・保存関数
		/// <summary>
		/// Settings.xmlの読み取り
		/// </summary>
		/// <param name="sp">読み取り値の格納先</param>
		public void ReadXml(ref Settings sp)
		{
			try{
				
				//Read into DataContractSerializer
				DataContractSerializer ser = new DataContractSerializer(typeof(Settings));

				//Read file stream
				using (FileStream fs = File.OpenRead(xmlFilePath)){
					// The caller's reference is replaced only when deserialization succeeds.
					// DataContractSerializer does not run the Settings constructor or field
					// initializers, so members missing from the file keep type defaults such as
					// null or 0.
					sp = (Settings)ser.ReadObject(fs);
				}
			}catch{
				System.Console.WriteLine("アプリケーション設定の読み取りに失敗");
				// A missing file, malformed XML or any other exception leaves the caller with
				// constructor defaults.
				sp = new Settings();
			}
		}

		/// <summary>
		/// Settings.xmlに書き込み
		/// </summary>
		/// <param name="sp">書き込み値</param>
		public void WriteXml(Settings sp)
		{
			try{

				//Write into DataContractSerializer
				DataContractSerializer ser = new DataContractSerializer(typeof(Settings));

				//Write file stream
				using (FileStream fs = new FileStream(xmlFilePath, FileMode.Create, FileAccess.Write)){
					ser.WriteObject(fs, sp);
				}

				

			}catch{ System.Console.WriteLine("アプリケーション設定の保存に失敗"); }



		}



		/// <summary>
		/// データ契約クラス
		/// </summary>
		[DataContractAttribute()]
		public class Settings
		{
			public Settings(){
				//各値に初期値をセット
				MapURL = DefaultMapURL;
				OpenLayersTileURL = DefaultTileURL;
				MapZoomLv = DefaultMapZoomLV;
				GpsMeasure = DefaultGpsMeasure;
				MaxThumbCache = DefaultMaxThumbCache;
				BackupPath = Environment.GetFolderPath( Environment.SpecialFolder.MyVideos );
				LCID = System.Threading.Thread.CurrentThread.CurrentUICulture.LCID;
				SpeedUnit = DefaultSpeedUnit;
				Volume = DefaultVolume;
				DebugOut = DefaultDebugOut;
				LogOut = DefaultLogOut;

				//Windows7以前ならDSP、8以降ならWMPモードに設定
				if (Environment.OSVersion.Version.Major < 6){
					PlayerMode = PLAYERMODE.DSP;
				}else{
					if (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor < 2)
						PlayerMode = PLAYERMODE.DSP;
					else
						PlayerMode = PLAYERMODE.WMP;
				}
			}

			/// <summary>
			/// These two have no initializer, so both defaults are 0.
			/// </summary>
			public readonly int DefaultDebugOut;
			public readonly int DefaultLogOut;
				
			public readonly string DefaultMapURL = "http://openlayers.org/api/OpenLayers.js";
			public readonly string DefaultTileURL = "https://tiles.example/osm_tiles/${z}/${x}/${y}.png";
			public readonly int DefaultMapZoomLV = 13;

			public readonly string DefaultGpsMeasure = "TKY";

			public readonly int DefaultMaxThumbCache = 5000;

			public readonly bool DefaultSpeedUnit = false;
			public readonly int DefaultVolume = 50;

		

			#region Getter / Setter

			/// <summary>
			/// Only members marked DataMember are written to the XML, and the Default fields are
			/// not.
			/// </summary>
			[DataMember]
			public string MapURL{ get; set; }

			[DataMember]
			public string OpenLayersTileURL{ get; set; }

			[DataMember]
			public int MapZoomLv{ get; set; }

			[DataMember]
			public string GpsMeasure{ get; set; }

			[DataMember]
			public int MaxThumbCache{ get; set; }

			[DataMember]
			public string BackupPath{ get; set; }

			[DataMember]
			public int LCID{ get; set; }

			[DataMember]
			public bool SpeedUnit{ get; set; }

			[DataMember]
			public int Volume{ get; set; }

			[DataMember]
			public PLAYERMODE PlayerMode{ get; set; }

			[DataMember]
			public int DebugOut{ get; set; }

			[DataMember]
			public int LogOut{ get; set; }

			

			#endregion Getter / Setter

			/// <summary>
			/// The serializer stores the player mode by member name, so renaming a member breaks
			/// existing files.
			/// </summary>
			public enum PLAYERMODE{
				DSP,
				WMP,
			}
		}


		#endregion settings.xmlファイル読み取り・保存関数

	#region Other Struct
		/// <summary>
		/// XMLファイル値取得要素
		/// </summary>
		public struct XmlSettings {
			public string KeyName;
			public string KeyValue;
		}
		#endregion Other Struct
	}
}
