using System.Collections.Generic;
using Assets.Scripts.Manual;
using log4net;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// Holds the rules of the manual for the current language: every rule set is built from that
	/// manual's seed. The lock code printed in the manual is checked against its metadata.
	/// </summary>
	public class RuleManager
	{
		protected static ILog logger = LogManager.GetLogger(typeof(RuleManager));

		public static readonly string DEFAULT_LANGUAGE_CODE = "en";
		public static readonly string MANUAL_VERSION = "2";
		public static readonly string OUTDATED_MANUAL_VERSION = "1";

		/// <summary>
		/// The lock code printed in each language's manual.
		/// </summary>
		protected static readonly Dictionary<string, string> LOCK_CODES = new Dictionary<string, string>
		{
			{ "en", "241" }, { "ar", "463" }, { "cs", "058" }, { "da", "354" }, { "de", "558" },
			{ "eo", "547" }, { "es", "925" }, { "fi", "873" }, { "fr", "750" }, { "he", "614" },
			{ "hu", "517" }, { "it", "345" }, { "ja", "122" }, { "ko", "964" }, { "nb", "477" },
			{ "nl", "474" }, { "pl", "856" }, { "pt-BR", "622" }, { "pt-PT", "806" }, { "ro", "626" },
			{ "ru", "317" }, { "sv", "453" }, { "th", "248" }, { "tr", "993" }, { "uk", "775" },
			{ "zh-CN", "931" }, { "zh-TW", "917" }
		};

		/// <summary>
		/// Lock codes of the manuals that the current version replaced.
		/// </summary>
		protected static readonly Dictionary<string, string> OUTDATED_LOCK_CODES = new Dictionary<string, string>
		{
			{ "en", "136" }, { "de", "482" }, { "es", "360" }, { "fr", "297" }, { "it", "714" }
		};

		protected static RuleManager instance;

		public static RuleManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new RuleManager();
					instance.Initialize();
				}
				return instance;
			}
		}

		public BombRules CurrentRules { get; protected set; }

		/// <summary>
		/// The current manual of each language, by language code.
		/// </summary>
		public Dictionary<string, ManualMetaData> ValidManualMetaDatas { get; protected set; }

		protected List<ManualMetaData> outdatedManualMetaDatas;

		public ButtonRuleSet ButtonRuleSet { get { return CurrentRules.ButtonRuleSet; } }
		public KeypadRuleSet KeypadRuleSet { get { return CurrentRules.KeypadRuleSet; } }
		public MazeRuleSet MazeRuleSet { get { return CurrentRules.MazeRuleSet; } }
		public MemoryRuleSet MemoryRuleSet { get { return CurrentRules.MemoryRuleSet; } }
		public MorseCodeRuleSet MorseCodeRuleSet { get { return CurrentRules.MorseCodeRuleSet; } }
		public NeedyKnobRuleSet NeedyKnobRuleSet { get { return CurrentRules.NeedyKnobRuleSet; } }
		public PasswordRuleSet PasswordRuleSet { get { return CurrentRules.PasswordRuleSet; } }
		public SimonRuleSet SimonRuleSet { get { return CurrentRules.SimonRuleSet; } }
		public VennWireRuleSet VennWireRuleSet { get { return CurrentRules.VennWireRuleSet; } }
		public WhosOnFirstRuleSet WhosOnFirstRuleSet { get { return CurrentRules.WhosOnFirstRuleSet; } }
		public WireRuleSet WireRuleSet { get { return CurrentRules.WireRuleSet; } }
		public WireSequenceRuleSet WireSequenceRuleSet { get { return CurrentRules.WireSequenceRuleSet; } }

		protected RuleManager()
		{
			ValidManualMetaDatas = new Dictionary<string, ManualMetaData>();
			foreach (KeyValuePair<string, string> code in LOCK_CODES)
			{
				ValidManualMetaDatas[code.Key] = CreateMetaData(code.Key, MANUAL_VERSION, code.Value);
			}
			outdatedManualMetaDatas = new List<ManualMetaData>();
			foreach (KeyValuePair<string, string> code in OUTDATED_LOCK_CODES)
			{
				outdatedManualMetaDatas.Add(CreateMetaData(code.Key, OUTDATED_MANUAL_VERSION, code.Value));
			}
		}

		protected static ManualMetaData CreateMetaData(string languageCode, string version, string lockCode)
		{
			ManualMetaData metaData = new ManualMetaData();
			metaData.IsBeta = false;
			metaData.IsValid = true;
			metaData.LanguageCode = languageCode;
			// Each language's manual is its own bomb class, so a language change asks for that
			// manual's lock code.
			metaData.ManualVersion = string.Format("{0}-{1}", version, languageCode);
			metaData.LockCode = lockCode;
			metaData.Seed = AbstractRuleSetGenerator.DEFAULT_SEED;
			metaData.Revision = version;
			return metaData;
		}

		/// <summary>
		/// Rebuilds every rule set for the manual of the current language, from its seed.
		/// </summary>
		public void Initialize()
		{
			string languageCode = Localization.GetCurrentLanguageCode();
			ManualMetaData metaData;
			if (!ValidManualMetaDatas.TryGetValue(languageCode, out metaData))
			{
				logger.WarnFormat("No manual for language {0}, using {1}", languageCode, DEFAULT_LANGUAGE_CODE);
				metaData = ValidManualMetaDatas[DEFAULT_LANGUAGE_CODE];
			}

			int seed = metaData.Seed;
			BombRules rules = new BombRules();
			rules.ManualMetaData = metaData;
			rules.ButtonRuleSet = (ButtonRuleSet)new ButtonRuleSetGenerator().GenerateRuleSet(seed);
			rules.KeypadRuleSet = (KeypadRuleSet)new KeypadRuleSetGenerator().GenerateRuleSet(seed);
			rules.MazeRuleSet = (MazeRuleSet)new MazeRuleSetGenerator().GenerateRuleSet(seed);
			rules.MemoryRuleSet = (MemoryRuleSet)new MemoryRuleSetGenerator().GenerateRuleSet(seed);
			rules.MorseCodeRuleSet = (MorseCodeRuleSet)new MorseCodeRuleSetGenerator().GenerateRuleSet(seed);
			rules.NeedyKnobRuleSet = (NeedyKnobRuleSet)new NeedyKnobRuleSetGenerator().GenerateRuleSet(seed);
			rules.PasswordRuleSet = (PasswordRuleSet)new PasswordRuleSetGenerator().GenerateRuleSet(seed);
			rules.SimonRuleSet = (SimonRuleSet)new SimonRuleSetGenerator().GenerateRuleSet(seed);
			rules.VennWireRuleSet = (VennWireRuleSet)new VennWireRuleSetGenerator().GenerateRuleSet(seed);
			rules.WhosOnFirstRuleSet = (WhosOnFirstRuleSet)new WhosOnFirstRuleSetGenerator().GenerateRuleSet(seed);
			rules.WireRuleSet = (WireRuleSet)new WireRuleSetGenerator().GenerateRuleSet(seed);
			rules.WireSequenceRuleSet = (WireSequenceRuleSet)new WireSequenceRuleSetGenerator().GenerateRuleSet(seed);
			CurrentRules = rules;
			logger.InfoFormat("Rules initialized: {0}", metaData);
		}

		public string GetManualVersion()
		{
			return CurrentRules.ManualMetaData.ManualVersion;
		}

		/// <summary>
		/// Whether the code is the lock code of some language's current manual.
		/// </summary>
		public bool IsLockCodeValidInSomeLanguage(string code)
		{
			foreach (ManualMetaData metaData in ValidManualMetaDatas.Values)
			{
				if (metaData.LockCode == code)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Whether the code is the lock code of a manual that has been replaced.
		/// </summary>
		public bool IsLockCodeOutdated(string code)
		{
			foreach (ManualMetaData metaData in outdatedManualMetaDatas)
			{
				if (metaData.LockCode == code)
				{
					return true;
				}
			}
			return false;
		}
	}
}
