/*
 * Supplies fixed file and folder locations and options to the voice components through three
 * init-info interfaces. The constructor derives every value once from the app folder service.
 * Locations relative to the executable hold the engine DLL and system dictionaries; roaming
 * user-folder locations hold the mute list, engine user dictionaries and SAPI dictionaries. The
 * get-only properties expose these values unchanged.
 */
using System.IO;
using Cydevex.Voices.FineSpeech;
using Cydevex.Voices.MS;


namespace Cydevex.JukeDoX.Voices

{
	public class VoiceControlInitInfo : IVoiceInitInfo, IFSInitInfo, IMSVoiceInitInfo
	{
		private static readonly string langdic = "AFS3TL03.DIC";
		private static readonly string userDicName = "word_usr.lad";
		private static readonly string appDicName = "word_sys.lad";

		public VoiceControlInitInfo(Cydevex.JukeDoX.IAppFolderService fol)
		{
			this.MuteExtension = ".mute";
			// MutePath reuses MuteExtension, so the extension must be assigned first. The mute
			// file sits directly in the roaming folder.
			this.MutePath = Path.Combine(fol.UserRomingFolder, "jukedox3" + this.MuteExtension);

			this.ExportDescription = "JukeDoX3辞書エクスポートファイル";
			this.ExportExtension = ".txt";

			this.FSDllPath = Path.Combine(fol.ExeFolder, "AFS3AT3.DLL");
			this.FSSystemDictionaryFolder = Path.Combine(fol.ExeFolder, "dic");
			this.FSUserDictionaryFolder = Path.Combine(fol.UserRomingFolder, "fs", "userdic");
			// This file is built from FSSystemDictionaryFolder, and the next line likewise depends
			// on FSUserDictionaryFolder, so these assignments must stay after the folders they
			// combine.
			this.FSLangDictionaryFile = Path.Combine(this.FSSystemDictionaryFolder, langdic);
			this.FSUserDictionaryFile = Path.Combine(this.FSUserDictionaryFolder, userDicName);

			// SAPI user dictionaries get their own sapi folder, separate from the fs one used for
			// the other engine's user dictionary.
			this.DictFolder = Path.Combine(fol.UserRomingFolder, "sapi", "userdic");
            this.DictPrefix = "sapi_";
			this.DictExtension = ".dic";

			this.MSSPEnabled = true;
		}

		public string MuteExtension { get; }
		public string MutePath { get; }
		public string ExportDescription { get; }
		public string ExportExtension { get; }
		public string FSDllPath { get; }
		public string FSSystemDictionaryFolder { get; }
		public string FSUserDictionaryFolder { get; }
		public string FSLangDictionaryFile { get; }
		public string FSUserDictionaryFile { get; }
		public string DictFolder { get; }
		public string DictPrefix { get; }
		public string DictExtension { get; }
		public bool MSSPEnabled { get; }
	}
}
