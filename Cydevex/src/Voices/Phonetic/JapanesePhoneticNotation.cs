/*
 * Holds a fixed table of Japanese sounds, each written in five notations, and lays the shared
 * instances out in jagged grids so they can be looked up by position. Each instance is built once
 * by a static field initialiser. The setters are private and used only in those initialisers, so
 * the instances keep their values afterwards. The grids hold references to these same instances,
 * so a grid cell and the matching named field are the same object. A caller picks a cell by plane,
 * row and vowel column, then reads whichever notation string it needs.
 */
namespace Cydevex.Voices.Phonetic
{
    /// <summary>
    /// 日本語音素
    /// </summary>
    public class JapanesePhoneticNotation
    {
        /// <summary>
        /// Set only through the object initialisers in this class, so after static initialisation
        /// each shared instance keeps its values. In every entry shown it equals Display except for
        /// the prosody marks, where it holds the symbol.
        /// </summary>
        public string JEITA { get; private set; }
        /// <summary>
        /// Half-width kana form. Voiced sounds take the separate half-width voicing mark, so ガ is
        /// "ｶﾞ", two characters where Display has one. Length comparisons between this and Display
        /// therefore do not hold.
        /// </summary>
        public string Hitachi { get; private set; }
        /// <summary>
        /// Some entries use combining characters, for example the tie bar in d͡za and the ring in
        /// ki̥. The length of the string in chars can exceed the number of visible symbols.
        /// </summary>
        public string IPA { get; private set; }
        /// <summary>
        /// Synthesiser notation. The u vowel is written "u-", so ウ is "u-" and ク is "ku-". Code
        /// that splits this text on '-' would break those entries.
        /// </summary>
        public string LandHplus { get; private set; }
        /// <summary>
        /// Full-width kana, or a Japanese description for the prosody marks.
        /// </summary>
        public string Display { get; private set; }

        /// <summary>
        /// Overrides object.ToString, so string formatting and the default debugger view show this
        /// pair. Several entries share a synthesiser string: ファ gives "ファ:Pa" and フャ gives "フャ:Pa".
        /// Only the part before the colon tells them apart.
        /// </summary>
        public override string ToString()
        {
            // Shows the kana display and the synthesiser notation joined by a colon, for example ウ
            // gives "ウ:u-" and シ_ gives "シ%:Si%>". For prosody marks the left part is the Japanese
            // description, for example Accent gives "アクセント:'".
            return string.Format("{0}:{1}", this.Display, this.LandHplus);
        }

        /// <summary>
        /// One shared instance per sound, used by reference in the grids below. Two entries can
        /// hold equal notation strings, so IPA and LandHplus are not unique keys for a reverse
        /// lookup. ファ and フャ both map to LandHplus "Pa", フォ and フョ to "Po", フェ and フィェ to "Pe", and
        /// フュ and フ to "Pu-". ズァ shares IPA "d͡za" and LandHplus "d&amp;za" with ザ, and ズゥィ shares
        /// "d͡zi"/"d&amp;zi" with ズィ. Entries whose names end in an underscore are the marked
        /// variants. Display and JEITA add "%" (キ%), Hitachi adds "&gt;" (ｷ&gt;), IPA adds a
        /// combining ring below (ki̥), and LandHplus appends "%&gt;" (ki%&gt;). ス_ and シュ_ also
        /// insert "&amp;" (su-&amp;%&gt;). The prosody marks at the end use a Japanese description
        /// rather than a symbol as Display. Their symbols differ per notation: PhraseSplit is "|"
        /// in Hitachi and JEITA but "||" in IPA and "_" in LandHplus, while SentenceSplit's IPA "|"
        /// equals PhraseSplit's Hitachi and JEITA symbol. A symbol therefore cannot be mapped back
        /// without knowing which notation it came from.
        /// </summary>
        internal static readonly JapanesePhoneticNotation
            ア = new JapanesePhoneticNotation { Hitachi = "ｱ", Display = "ア", JEITA = "ア", IPA = "a", LandHplus = "a" },
            イ = new JapanesePhoneticNotation { Hitachi = "ｲ", Display = "イ", JEITA = "イ", IPA = "i", LandHplus = "i" },
            ウ = new JapanesePhoneticNotation { Hitachi = "ｳ", Display = "ウ", JEITA = "ウ", IPA = "ɯ", LandHplus = "u-" },
            エ = new JapanesePhoneticNotation { Hitachi = "ｴ", Display = "エ", JEITA = "エ", IPA = "e", LandHplus = "e" },
            オ = new JapanesePhoneticNotation { Hitachi = "ｵ", Display = "オ", JEITA = "オ", IPA = "o", LandHplus = "o" },

            カ = new JapanesePhoneticNotation { Hitachi = "ｶ", Display = "カ", JEITA = "カ", IPA = "ka", LandHplus = "ka" },
            キ = new JapanesePhoneticNotation { Hitachi = "ｷ", Display = "キ", JEITA = "キ", IPA = "ki", LandHplus = "ki" },
            ク = new JapanesePhoneticNotation { Hitachi = "ｸ", Display = "ク", JEITA = "ク", IPA = "kɯ", LandHplus = "ku-" },
            ケ = new JapanesePhoneticNotation { Hitachi = "ｹ", Display = "ケ", JEITA = "ケ", IPA = "ke", LandHplus = "ke" },
            コ = new JapanesePhoneticNotation { Hitachi = "ｺ", Display = "コ", JEITA = "コ", IPA = "ko", LandHplus = "ko" },
            キ_ = new JapanesePhoneticNotation { Hitachi = "ｷ>", Display = "キ%", JEITA = "キ%", IPA = "ki̥", LandHplus = "ki%>" },
            ク_ = new JapanesePhoneticNotation { Hitachi = "ｸ>", Display = "ク%", JEITA = "ク%", IPA = "kɯ̥", LandHplus = "ku-%>" },

            サ = new JapanesePhoneticNotation { Hitachi = "ｻ", Display = "サ", JEITA = "サ", IPA = "sa", LandHplus = "sa" },
            シ = new JapanesePhoneticNotation { Hitachi = "ｼ", Display = "シ", JEITA = "シ", IPA = "ʃi", LandHplus = "Si" },
            ス = new JapanesePhoneticNotation { Hitachi = "ｽ", Display = "ス", JEITA = "ス", IPA = "sɯ", LandHplus = "su-" },
            セ = new JapanesePhoneticNotation { Hitachi = "ｾ", Display = "セ", JEITA = "セ", IPA = "se", LandHplus = "se" },
            ソ = new JapanesePhoneticNotation { Hitachi = "ｿ", Display = "ソ", JEITA = "ソ", IPA = "so", LandHplus = "so" },
            シ_ = new JapanesePhoneticNotation { Hitachi = "ｼ>", Display = "シ%", JEITA = "シ%", IPA = "ʃi̥", LandHplus = "Si%>" },
            ス_ = new JapanesePhoneticNotation { Hitachi = "ｽ>", Display = "ス%", JEITA = "ス%", IPA = "sɯ̥", LandHplus = "su-&%>" },
            スィ = new JapanesePhoneticNotation { Hitachi = "ｽｨ", Display = "スィ", JEITA = "スィ", IPA = "si", LandHplus = "si" },

            タ = new JapanesePhoneticNotation { Hitachi = "ﾀ", Display = "タ", JEITA = "タ", IPA = "ta", LandHplus = "ta" },
            チ = new JapanesePhoneticNotation { Hitachi = "ﾁ", Display = "チ", JEITA = "チ", IPA = "tʃi", LandHplus = "tSi" },
            ツ = new JapanesePhoneticNotation { Hitachi = "ﾂ", Display = "ツ", JEITA = "ツ", IPA = "tsɯ", LandHplus = "tsu-" },
            テ = new JapanesePhoneticNotation { Hitachi = "ﾃ", Display = "テ", JEITA = "テ", IPA = "te", LandHplus = "te" },
            ト = new JapanesePhoneticNotation { Hitachi = "ﾄ", Display = "ト", JEITA = "ト", IPA = "to", LandHplus = "to" },
            チ_ = new JapanesePhoneticNotation { Hitachi = "ﾁ>", Display = "チ%", JEITA = "チ%", IPA = "tʃi̥", LandHplus = "tSi%>" },
            ツ_ = new JapanesePhoneticNotation { Hitachi = "ﾂ>", Display = "ツ%", JEITA = "ツ%", IPA = "tsɯ̥", LandHplus = "tsu-%>" },
            ティ = new JapanesePhoneticNotation { Hitachi = "ﾃｨ", Display = "ティ", JEITA = "ティ", IPA = "ti", LandHplus = "ti" },
            トゥ = new JapanesePhoneticNotation { Hitachi = "ﾄｩ", Display = "トゥ", JEITA = "トゥ", IPA = "tɯ", LandHplus = "tu-" },

            ナ = new JapanesePhoneticNotation { Hitachi = "ﾅ", Display = "ナ", JEITA = "ナ", IPA = "na", LandHplus = "na" },
            ニ = new JapanesePhoneticNotation { Hitachi = "ﾆ", Display = "ニ", JEITA = "ニ", IPA = "ɲi", LandHplus = "n~i" },
            ヌ = new JapanesePhoneticNotation { Hitachi = "ﾇ", Display = "ヌ", JEITA = "ヌ", IPA = "nɯ", LandHplus = "nu-" },
            ネ = new JapanesePhoneticNotation { Hitachi = "ﾈ", Display = "ネ", JEITA = "ネ", IPA = "ne", LandHplus = "ne" },
            ノ = new JapanesePhoneticNotation { Hitachi = "ﾉ", Display = "ノ", JEITA = "ノ", IPA = "no", LandHplus = "no" },

            ハ = new JapanesePhoneticNotation { Hitachi = "ﾊ", Display = "ハ", JEITA = "ハ", IPA = "ha", LandHplus = "ha" },
            ヒ = new JapanesePhoneticNotation { Hitachi = "ﾋ", Display = "ヒ", JEITA = "ヒ", IPA = "çi", LandHplus = "Ci" },
            フ = new JapanesePhoneticNotation { Hitachi = "ﾌ", Display = "フ", JEITA = "フ", IPA = "ɸɯ", LandHplus = "Pu-" },
            ヘ = new JapanesePhoneticNotation { Hitachi = "ﾍ", Display = "ヘ", JEITA = "ヘ", IPA = "he", LandHplus = "he" },
            ホ = new JapanesePhoneticNotation { Hitachi = "ﾎ", Display = "ホ", JEITA = "ホ", IPA = "ho", LandHplus = "ho" },
            ヒ_ = new JapanesePhoneticNotation { Hitachi = "ﾋ>", Display = "ヒ%", JEITA = "ヒ%", IPA = "çi̥", LandHplus = "Ci%>" },
            フ_ = new JapanesePhoneticNotation { Hitachi = "ﾌ>", Display = "フ%", JEITA = "フ%", IPA = "ɸɯ̥", LandHplus = "Pu-%>" },

            マ = new JapanesePhoneticNotation { Hitachi = "ﾏ", Display = "マ", JEITA = "マ", IPA = "ma", LandHplus = "ma" },
            ミ = new JapanesePhoneticNotation { Hitachi = "ﾐ", Display = "ミ", JEITA = "ミ", IPA = "mi", LandHplus = "mi" },
            ム = new JapanesePhoneticNotation { Hitachi = "ﾑ", Display = "ム", JEITA = "ム", IPA = "mɯ", LandHplus = "mu-" },
            メ = new JapanesePhoneticNotation { Hitachi = "ﾒ", Display = "メ", JEITA = "メ", IPA = "me", LandHplus = "me" },
            モ = new JapanesePhoneticNotation { Hitachi = "ﾓ", Display = "モ", JEITA = "モ", IPA = "mo", LandHplus = "mo" },

            ラ = new JapanesePhoneticNotation { Hitachi = "ﾗ", Display = "ラ", JEITA = "ラ", IPA = "ɾa", LandHplus = "r6a" },
            リ = new JapanesePhoneticNotation { Hitachi = "ﾘ", Display = "リ", JEITA = "リ", IPA = "ɾi", LandHplus = "r6i" },
            ル = new JapanesePhoneticNotation { Hitachi = "ﾙ", Display = "ル", JEITA = "ル", IPA = "ɾɯ", LandHplus = "r6u-" },
            レ = new JapanesePhoneticNotation { Hitachi = "ﾚ", Display = "レ", JEITA = "レ", IPA = "ɾe", LandHplus = "r6e" },
            ロ = new JapanesePhoneticNotation { Hitachi = "ﾛ", Display = "ロ", JEITA = "ロ", IPA = "ɾo", LandHplus = "r6o" },

            ガ = new JapanesePhoneticNotation { Hitachi = "ｶﾞ", Display = "ガ", JEITA = "ガ", IPA = "ga", LandHplus = "ga" },
            ギ = new JapanesePhoneticNotation { Hitachi = "ｷﾞ", Display = "ギ", JEITA = "ギ", IPA = "gi", LandHplus = "gi" },
            グ = new JapanesePhoneticNotation { Hitachi = "ｸﾞ", Display = "グ", JEITA = "グ", IPA = "gɯ", LandHplus = "gu-" },
            ゲ = new JapanesePhoneticNotation { Hitachi = "ｹﾞ", Display = "ゲ", JEITA = "ゲ", IPA = "ge", LandHplus = "ge" },
            ゴ = new JapanesePhoneticNotation { Hitachi = "ｺﾞ", Display = "ゴ", JEITA = "ゴ", IPA = "go", LandHplus = "go" },

            カ゚ = new JapanesePhoneticNotation { Hitachi = "ｶﾟ", Display = "カ゚", JEITA = "カ゚", IPA = "ŋa", LandHplus = "nKa" },
            キ゚ = new JapanesePhoneticNotation { Hitachi = "ｷﾟ", Display = "キ゚", JEITA = "キ゚", IPA = "ŋi", LandHplus = "nKi" },
            ク゚ = new JapanesePhoneticNotation { Hitachi = "ｸﾟ", Display = "ク゚", JEITA = "ク゚", IPA = "ŋɯ", LandHplus = "nKu-" },
            ケ゚ = new JapanesePhoneticNotation { Hitachi = "ｹﾟ", Display = "ケ゚", JEITA = "ケ゚", IPA = "ŋe", LandHplus = "nKe" },
            コ゚ = new JapanesePhoneticNotation { Hitachi = "ｺﾟ", Display = "コ゚", JEITA = "コ゚", IPA = "ŋo", LandHplus = "nKo" },

            ザ = new JapanesePhoneticNotation { Hitachi = "ｻﾞ", Display = "ザ", JEITA = "ザ", IPA = "d͡za", LandHplus = "d&za" },
            ジ = new JapanesePhoneticNotation { Hitachi = "ｼﾞ", Display = "ジ", JEITA = "ジ", IPA = "d͡ʒi", LandHplus = "d&Zi" },
            ズ = new JapanesePhoneticNotation { Hitachi = "ｽﾞ", Display = "ズ", JEITA = "ズ", IPA = "d͡zɯ", LandHplus = "d&zu-" },
            ゼ = new JapanesePhoneticNotation { Hitachi = "ｾﾞ", Display = "ゼ", JEITA = "ゼ", IPA = "d͡ze", LandHplus = "d&ze" },
            ゾ = new JapanesePhoneticNotation { Hitachi = "ｿﾞ", Display = "ゾ", JEITA = "ゾ", IPA = "d͡zo", LandHplus = "d&zo" },
            ズィ = new JapanesePhoneticNotation { Hitachi = "ｽﾞｨ", Display = "ズィ", JEITA = "ズィ", IPA = "d͡zi", LandHplus = "d&zi" },

            ダ = new JapanesePhoneticNotation { Hitachi = "ﾀﾞ", Display = "ダ", JEITA = "ダ", IPA = "da", LandHplus = "da" },
            ディ = new JapanesePhoneticNotation { Hitachi = "ﾃﾞｨ", Display = "ディ", JEITA = "ディ", IPA = "di", LandHplus = "di" },
            ドゥ = new JapanesePhoneticNotation { Hitachi = "ﾄﾞｩ", Display = "ドゥ", JEITA = "ドゥ", IPA = "dɯ", LandHplus = "du-" },
            デ = new JapanesePhoneticNotation { Hitachi = "ﾃﾞ", Display = "デ", JEITA = "デ", IPA = "de", LandHplus = "de" },
            ド = new JapanesePhoneticNotation { Hitachi = "ﾄﾞ", Display = "ド", JEITA = "ド", IPA = "do", LandHplus = "do" },

            バ = new JapanesePhoneticNotation { Hitachi = "ﾊﾞ", Display = "バ", JEITA = "バ", IPA = "ba", LandHplus = "ba" },
            ビ = new JapanesePhoneticNotation { Hitachi = "ﾋﾞ", Display = "ビ", JEITA = "ビ", IPA = "bi", LandHplus = "bi" },
            ブ = new JapanesePhoneticNotation { Hitachi = "ﾌﾞ", Display = "ブ", JEITA = "ブ", IPA = "bɯ", LandHplus = "bu-" },
            ベ = new JapanesePhoneticNotation { Hitachi = "ﾍﾞ", Display = "ベ", JEITA = "ベ", IPA = "be", LandHplus = "be" },
            ボ = new JapanesePhoneticNotation { Hitachi = "ﾎﾞ", Display = "ボ", JEITA = "ボ", IPA = "bo", LandHplus = "bo" },

            ヴァ = new JapanesePhoneticNotation { Hitachi = "ｳﾞｧ", Display = "ヴァ", JEITA = "ヴァ", IPA = "va", LandHplus = "va" },
            ヴィ = new JapanesePhoneticNotation { Hitachi = "ｳﾞｨ", Display = "ヴィ", JEITA = "ヴィ", IPA = "vi", LandHplus = "vi" },
            ヴ = new JapanesePhoneticNotation { Hitachi = "ｳﾞ", Display = "ヴ", JEITA = "ヴ", IPA = "vɯ", LandHplus = "vu-" },
            ヴェ = new JapanesePhoneticNotation { Hitachi = "ｳﾞｪ", Display = "ヴェ", JEITA = "ヴェ", IPA = "ve", LandHplus = "ve" },
            ヴォ = new JapanesePhoneticNotation { Hitachi = "ｳﾞｫ", Display = "ヴォ", JEITA = "ヴォ", IPA = "vo", LandHplus = "vo" },

            パ = new JapanesePhoneticNotation { Hitachi = "ﾊﾟ", Display = "パ", JEITA = "パ", IPA = "pa", LandHplus = "pa" },
            ピ = new JapanesePhoneticNotation { Hitachi = "ﾋﾟ", Display = "ピ", JEITA = "ピ", IPA = "pi", LandHplus = "pi" },
            プ = new JapanesePhoneticNotation { Hitachi = "ﾌﾟ", Display = "プ", JEITA = "プ", IPA = "pɯ", LandHplus = "pu-" },
            ペ = new JapanesePhoneticNotation { Hitachi = "ﾍﾟ", Display = "ペ", JEITA = "ペ", IPA = "pe", LandHplus = "pe" },
            ポ = new JapanesePhoneticNotation { Hitachi = "ﾎﾟ", Display = "ポ", JEITA = "ポ", IPA = "po", LandHplus = "po" },
            ピ_ = new JapanesePhoneticNotation { Hitachi = "ﾋﾟ>", Display = "ピ%", JEITA = "ピ%", IPA = "pi̥", LandHplus = "pi%>" },
            プ_ = new JapanesePhoneticNotation { Hitachi = "ﾌﾟ>", Display = "プ%", JEITA = "プ%", IPA = "pɯ̥", LandHplus = "pu-%>" },

            ン = new JapanesePhoneticNotation { Hitachi = "ﾝ", Display = "ン", JEITA = "ン", IPA = "ɴ", LandHplus = "N" },
            ッ = new JapanesePhoneticNotation { Hitachi = "ｯ", Display = "ッ", JEITA = "ッ", IPA = "ʔ", LandHplus = "?" },
            ー = new JapanesePhoneticNotation { Hitachi = "ｰ", Display = "ー", JEITA = "ー", IPA = "ː", LandHplus = ":" },

            ヤ = new JapanesePhoneticNotation { Hitachi = "ﾔ", Display = "ヤ", JEITA = "ヤ", IPA = "ja", LandHplus = "ja" },
            ユ = new JapanesePhoneticNotation { Hitachi = "ﾕ", Display = "ユ", JEITA = "ユ", IPA = "jɯ", LandHplus = "ju-" },
            イェ = new JapanesePhoneticNotation { Hitachi = "ｲｪ", Display = "イェ", JEITA = "イェ", IPA = "je", LandHplus = "je" },
            ヨ = new JapanesePhoneticNotation { Hitachi = "ﾖ", Display = "ヨ", JEITA = "ヨ", IPA = "jo", LandHplus = "jo" },

            キャ = new JapanesePhoneticNotation { Hitachi = "ｷｬ", Display = "キャ", JEITA = "キャ", IPA = "kja", LandHplus = "kja" },
            キュ = new JapanesePhoneticNotation { Hitachi = "ｷｭ", Display = "キュ", JEITA = "キュ", IPA = "kjɯ", LandHplus = "kju-" },
            キェ = new JapanesePhoneticNotation { Hitachi = "ｷｪ", Display = "キェ", JEITA = "キェ", IPA = "kje", LandHplus = "kje" },
            キョ = new JapanesePhoneticNotation { Hitachi = "ｷｮ", Display = "キョ", JEITA = "キョ", IPA = "kjo", LandHplus = "kjo" },
            キュ_ = new JapanesePhoneticNotation { Hitachi = "ｷｭ>", Display = "キュ%", JEITA = "キュ%", IPA = "kjɯ̥", LandHplus = "kju-%>" },

            シャ = new JapanesePhoneticNotation { Hitachi = "ｼｬ", Display = "シャ", JEITA = "シャ", IPA = "ʃa", LandHplus = "Sa" },
            シュ = new JapanesePhoneticNotation { Hitachi = "ｼｭ", Display = "シュ", JEITA = "シュ", IPA = "ʃɯ", LandHplus = "Su-" },
            シェ = new JapanesePhoneticNotation { Hitachi = "ｼｪ", Display = "シェ", JEITA = "シェ", IPA = "ʃe", LandHplus = "Se" },
            ショ = new JapanesePhoneticNotation { Hitachi = "ｼｮ", Display = "ショ", JEITA = "ショ", IPA = "ʃo", LandHplus = "So" },
            シュ_ = new JapanesePhoneticNotation { Hitachi = "ｼｭ>", Display = "シュ%", JEITA = "シュ%", IPA = "ʃɯ̥", LandHplus = "Su-&%>" },

            チャ = new JapanesePhoneticNotation { Hitachi = "ﾁｬ", Display = "チャ", JEITA = "チャ", IPA = "tʃa", LandHplus = "tSa" },
            チュ = new JapanesePhoneticNotation { Hitachi = "ﾁｭ", Display = "チュ", JEITA = "チュ", IPA = "tʃɯ", LandHplus = "tSu-" },
            チェ = new JapanesePhoneticNotation { Hitachi = "ﾁｪ", Display = "チェ", JEITA = "チェ", IPA = "tʃe", LandHplus = "tSe" },
            チョ = new JapanesePhoneticNotation { Hitachi = "ﾁｮ", Display = "チョ", JEITA = "チョ", IPA = "tʃo", LandHplus = "tSo" },
            チュ_ = new JapanesePhoneticNotation { Hitachi = "ﾁｭ>", Display = "チュ%", JEITA = "チュ%", IPA = "tʃɯ̥", LandHplus = "tSu-%>" },

            テャ = new JapanesePhoneticNotation { Hitachi = "ﾃｬ", Display = "テャ", JEITA = "テャ", IPA = "tja", LandHplus = "tja" },
            テュ = new JapanesePhoneticNotation { Hitachi = "ﾃｭ", Display = "テュ", JEITA = "テュ", IPA = "tjɯ", LandHplus = "tju-" },
            ティェ = new JapanesePhoneticNotation { Hitachi = "ﾃｨｪ", Display = "ティェ", JEITA = "ティェ", IPA = "tje", LandHplus = "tje" },
            テョ = new JapanesePhoneticNotation { Hitachi = "ﾃｮ", Display = "テョ", JEITA = "テョ", IPA = "tjo", LandHplus = "tjo" },

            ニャ = new JapanesePhoneticNotation { Hitachi = "ﾆｬ", Display = "ニャ", JEITA = "ニャ", IPA = "ɲa", LandHplus = "n~a" },
            ニュ = new JapanesePhoneticNotation { Hitachi = "ﾆｭ", Display = "ニュ", JEITA = "ニュ", IPA = "ɲɯ", LandHplus = "n~u-" },
            ニェ = new JapanesePhoneticNotation { Hitachi = "ﾆｪ", Display = "ニェ", JEITA = "ニェ", IPA = "ɲe", LandHplus = "n~e" },
            ニョ = new JapanesePhoneticNotation { Hitachi = "ﾆｮ", Display = "ニョ", JEITA = "ニョ", IPA = "ɲo", LandHplus = "n~o" },

            ヒャ = new JapanesePhoneticNotation { Hitachi = "ﾋｬ", Display = "ヒャ", JEITA = "ヒャ", IPA = "ça", LandHplus = "Ca" },
            ヒュ = new JapanesePhoneticNotation { Hitachi = "ﾋｭ", Display = "ヒュ", JEITA = "ヒュ", IPA = "çɯ", LandHplus = "Cu-" },
            ヒェ = new JapanesePhoneticNotation { Hitachi = "ﾋｪ", Display = "ヒェ", JEITA = "ヒェ", IPA = "çe", LandHplus = "Ce" },
            ヒョ = new JapanesePhoneticNotation { Hitachi = "ﾋｮ", Display = "ヒョ", JEITA = "ヒョ", IPA = "ço", LandHplus = "Co" },
            ヒュ_ = new JapanesePhoneticNotation { Hitachi = "ﾋｭ>", Display = "ヒュ%", JEITA = "ヒュ%", IPA = "çɯ̥", LandHplus = "Cu-%>" },

            フャ = new JapanesePhoneticNotation { Hitachi = "ﾌｬ", Display = "フャ", JEITA = "フャ", IPA = "ɸja", LandHplus = "Pa" },
            フュ = new JapanesePhoneticNotation { Hitachi = "ﾌｭ", Display = "フュ", JEITA = "フュ", IPA = "ɸjɯ", LandHplus = "Pu-" },
            フィェ = new JapanesePhoneticNotation { Hitachi = "ﾌｨｪ", Display = "フィェ", JEITA = "フィェ", IPA = "ɸje", LandHplus = "Pe" },
            フョ = new JapanesePhoneticNotation { Hitachi = "ﾌｮ", Display = "フョ", JEITA = "フョ", IPA = "ɸjo", LandHplus = "Po" },

            ミャ = new JapanesePhoneticNotation { Hitachi = "ﾐｬ", Display = "ミャ", JEITA = "ミャ", IPA = "mja", LandHplus = "mja" },
            ミュ = new JapanesePhoneticNotation { Hitachi = "ﾐｭ", Display = "ミュ", JEITA = "ミュ", IPA = "mjɯ", LandHplus = "mju-" },
            ミェ = new JapanesePhoneticNotation { Hitachi = "ﾐｪ", Display = "ミェ", JEITA = "ミェ", IPA = "mje", LandHplus = "mje" },
            ミョ = new JapanesePhoneticNotation { Hitachi = "ﾐｮ", Display = "ミョ", JEITA = "ミョ", IPA = "mjo", LandHplus = "mjo" },

            リャ = new JapanesePhoneticNotation { Hitachi = "ﾘｬ", Display = "リャ", JEITA = "リャ", IPA = "ɾja", LandHplus = "r6ja" },
            リュ = new JapanesePhoneticNotation { Hitachi = "ﾘｭ", Display = "リュ", JEITA = "リュ", IPA = "ɾjɯ", LandHplus = "r6ju-" },
            リェ = new JapanesePhoneticNotation { Hitachi = "ﾘｪ", Display = "リェ", JEITA = "リェ", IPA = "ɾje", LandHplus = "r6je" },
            リョ = new JapanesePhoneticNotation { Hitachi = "ﾘｮ", Display = "リョ", JEITA = "リョ", IPA = "ɾjo", LandHplus = "r6jo" },

            ギャ = new JapanesePhoneticNotation { Hitachi = "ｷﾞｬ", Display = "ギャ", JEITA = "ギャ", IPA = "gja", LandHplus = "gja" },
            ギュ = new JapanesePhoneticNotation { Hitachi = "ｷﾞｭ", Display = "ギュ", JEITA = "ギュ", IPA = "gjɯ", LandHplus = "gju-" },
            ギェ = new JapanesePhoneticNotation { Hitachi = "ｷﾞｪ", Display = "ギェ", JEITA = "ギェ", IPA = "gje", LandHplus = "gje" },
            ギョ = new JapanesePhoneticNotation { Hitachi = "ｷﾞｮ", Display = "ギョ", JEITA = "ギョ", IPA = "gjo", LandHplus = "gjo" },

            キ゚ャ = new JapanesePhoneticNotation { Hitachi = "ｷﾟｬ", Display = "キ゚ャ", JEITA = "キ゚ャ", IPA = "ŋja", LandHplus = "nKja" },
            キ゚ュ = new JapanesePhoneticNotation { Hitachi = "ｷﾟｭ", Display = "キ゚ュ", JEITA = "キ゚ュ", IPA = "ŋjɯ", LandHplus = "nKju-" },
            キ゚ェ = new JapanesePhoneticNotation { Hitachi = "ｷﾟｪ", Display = "キ゚ェ", JEITA = "キ゚ェ", IPA = "ŋje", LandHplus = "nKje" },
            キ゚ョ = new JapanesePhoneticNotation { Hitachi = "ｷﾟｮ", Display = "キ゚ョ", JEITA = "キ゚ョ", IPA = "ŋjo", LandHplus = "nKjo" },

            ジャ = new JapanesePhoneticNotation { Hitachi = "ｼﾞｬ", Display = "ジャ", JEITA = "ジャ", IPA = "d͡ʒa", LandHplus = "d&Za" },
            ジュ = new JapanesePhoneticNotation { Hitachi = "ｼﾞｭ", Display = "ジュ", JEITA = "ジュ", IPA = "d͡ʒɯ", LandHplus = "d&Zu-" },
            ジェ = new JapanesePhoneticNotation { Hitachi = "ｼﾞｪ", Display = "ジェ", JEITA = "ジェ", IPA = "d͡ʒe", LandHplus = "d&Ze" },
            ジョ = new JapanesePhoneticNotation { Hitachi = "ｼﾞｮ", Display = "ジョ", JEITA = "ジョ", IPA = "d͡ʒo", LandHplus = "d&Zo" },

            デャ = new JapanesePhoneticNotation { Hitachi = "ﾃﾞｬ", Display = "デャ", JEITA = "デャ", IPA = "dja", LandHplus = "dja" },
            デュ = new JapanesePhoneticNotation { Hitachi = "ﾃﾞｭ", Display = "デュ", JEITA = "デュ", IPA = "djɯ", LandHplus = "dju-" },
            ディェ = new JapanesePhoneticNotation { Hitachi = "ﾃﾞｨｪ", Display = "ディェ", JEITA = "ディェ", IPA = "dje", LandHplus = "dje" },
            デョ = new JapanesePhoneticNotation { Hitachi = "ﾃﾞｮ", Display = "デョ", JEITA = "デョ", IPA = "djo", LandHplus = "djo" },

            ビャ = new JapanesePhoneticNotation { Hitachi = "ﾋﾞｬ", Display = "ビャ", JEITA = "ビャ", IPA = "bja", LandHplus = "bja" },
            ビュ = new JapanesePhoneticNotation { Hitachi = "ﾋﾞｭ", Display = "ビュ", JEITA = "ビュ", IPA = "bjɯ", LandHplus = "bju-" },
            ビェ = new JapanesePhoneticNotation { Hitachi = "ﾋﾞｪ", Display = "ビェ", JEITA = "ビェ", IPA = "bje", LandHplus = "bje" },
            ビョ = new JapanesePhoneticNotation { Hitachi = "ﾋﾞｮ", Display = "ビョ", JEITA = "ビョ", IPA = "bjo", LandHplus = "bjo" },

            ヴャ = new JapanesePhoneticNotation { Hitachi = "ｳﾞｬ", Display = "ヴャ", JEITA = "ヴャ", IPA = "vja", LandHplus = "vja" },
            ヴュ = new JapanesePhoneticNotation { Hitachi = "ｳﾞｭ", Display = "ヴュ", JEITA = "ヴュ", IPA = "vjɯ", LandHplus = "vju-" },
            ヴィェ = new JapanesePhoneticNotation { Hitachi = "ｳﾞｨｪ", Display = "ヴィェ", JEITA = "ヴィェ", IPA = "vje", LandHplus = "vje" },
            ヴョ = new JapanesePhoneticNotation { Hitachi = "ｳﾞｮ", Display = "ヴョ", JEITA = "ヴョ", IPA = "vjo", LandHplus = "vjo" },

            ピャ = new JapanesePhoneticNotation { Hitachi = "ﾋﾟｬ", Display = "ピャ", JEITA = "ピャ", IPA = "pja", LandHplus = "pja" },
            ピュ = new JapanesePhoneticNotation { Hitachi = "ﾋﾟｭ", Display = "ピュ", JEITA = "ピュ", IPA = "pjɯ", LandHplus = "pju-" },
            ピェ = new JapanesePhoneticNotation { Hitachi = "ﾋﾟｪ", Display = "ピェ", JEITA = "ピェ", IPA = "pje", LandHplus = "pje" },
            ピョ = new JapanesePhoneticNotation { Hitachi = "ﾋﾟｮ", Display = "ピョ", JEITA = "ピョ", IPA = "pjo", LandHplus = "pjo" },
            ピュ_ = new JapanesePhoneticNotation { Hitachi = "ﾋﾟｭ>", Display = "ピュ%", JEITA = "ピュ%", IPA = "pjɯ̥", LandHplus = "pju-%>" },

            ワ = new JapanesePhoneticNotation { Hitachi = "ﾜ", Display = "ワ", JEITA = "ワ", IPA = "wa", LandHplus = "wa" },
            ウィ = new JapanesePhoneticNotation { Hitachi = "ｳｨ", Display = "ウィ", JEITA = "ウィ", IPA = "wi", LandHplus = "wi" },
            ウェ = new JapanesePhoneticNotation { Hitachi = "ｳｪ", Display = "ウェ", JEITA = "ウェ", IPA = "we", LandHplus = "we" },
            ウォ = new JapanesePhoneticNotation { Hitachi = "ｳｫ", Display = "ウォ", JEITA = "ウォ", IPA = "wo", LandHplus = "wo" },

            クァ = new JapanesePhoneticNotation { Hitachi = "ｸｧ", Display = "クァ", JEITA = "クァ", IPA = "kʷa", LandHplus = "k%wa" },
            クィ = new JapanesePhoneticNotation { Hitachi = "ｸｨ", Display = "クィ", JEITA = "クィ", IPA = "kʷi", LandHplus = "k%wi" },
            クェ = new JapanesePhoneticNotation { Hitachi = "ｸｪ", Display = "クェ", JEITA = "クェ", IPA = "kʷe", LandHplus = "k%we" },
            クォ = new JapanesePhoneticNotation { Hitachi = "ｸｫ", Display = "クォ", JEITA = "クォ", IPA = "kʷo", LandHplus = "k%wo" },

            スァ = new JapanesePhoneticNotation { Hitachi = "ｽｧ", Display = "スァ", JEITA = "スァ", IPA = "sʷa", LandHplus = "s%wa" },
            スゥィ = new JapanesePhoneticNotation { Hitachi = "ｽｩｨ", Display = "スゥィ", JEITA = "スゥィ", IPA = "sʷi", LandHplus = "s%wi" },
            スェ = new JapanesePhoneticNotation { Hitachi = "ｽｪ", Display = "スェ", JEITA = "スェ", IPA = "sʷe", LandHplus = "s%we" },
            スォ = new JapanesePhoneticNotation { Hitachi = "ｽｫ", Display = "スォ", JEITA = "スォ", IPA = "sʷo", LandHplus = "s%wo" },

            ツァ = new JapanesePhoneticNotation { Hitachi = "ﾂｧ", Display = "ツァ", JEITA = "ツァ", IPA = "tsa", LandHplus = "tsa" },
            ツィ = new JapanesePhoneticNotation { Hitachi = "ﾂｨ", Display = "ツィ", JEITA = "ツィ", IPA = "tsi", LandHplus = "tsi" },
            ツェ = new JapanesePhoneticNotation { Hitachi = "ﾂｪ", Display = "ツェ", JEITA = "ツェ", IPA = "tse", LandHplus = "tse" },
            ツォ = new JapanesePhoneticNotation { Hitachi = "ﾂｫ", Display = "ツォ", JEITA = "ツォ", IPA = "tso", LandHplus = "tso" },

            トゥァ = new JapanesePhoneticNotation { Hitachi = "ﾄｩｧ", Display = "トゥァ", JEITA = "トゥァ", IPA = "tʷa", LandHplus = "t%wa" },
            トゥィ = new JapanesePhoneticNotation { Hitachi = "ﾄｩｨ", Display = "トゥィ", JEITA = "トゥィ", IPA = "tʷi", LandHplus = "t%wi" },
            トゥェ = new JapanesePhoneticNotation { Hitachi = "ﾄｩｪ", Display = "トゥェ", JEITA = "トゥェ", IPA = "tʷe", LandHplus = "t%we" },
            トゥォ = new JapanesePhoneticNotation { Hitachi = "ﾄｩｫ", Display = "トゥォ", JEITA = "トゥォ", IPA = "tʷo", LandHplus = "t%wo" },

            ヌァ = new JapanesePhoneticNotation { Hitachi = "ﾇｧ", Display = "ヌァ", JEITA = "ヌァ", IPA = "ɲʷa", LandHplus = "n~%wa" },
            ヌィ = new JapanesePhoneticNotation { Hitachi = "ﾇｨ", Display = "ヌィ", JEITA = "ヌィ", IPA = "ɲʷi", LandHplus = "n~%wi" },
            ヌェ = new JapanesePhoneticNotation { Hitachi = "ﾇｪ", Display = "ヌェ", JEITA = "ヌェ", IPA = "ɲʷe", LandHplus = "n~%we" },
            ヌォ = new JapanesePhoneticNotation { Hitachi = "ﾇｫ", Display = "ヌォ", JEITA = "ヌォ", IPA = "ɲʷo", LandHplus = "n~%wo" },

            ファ = new JapanesePhoneticNotation { Hitachi = "ﾌｧ", Display = "ファ", JEITA = "ファ", IPA = "ɸa", LandHplus = "Pa" },
            フィ = new JapanesePhoneticNotation { Hitachi = "ﾌｨ", Display = "フィ", JEITA = "フィ", IPA = "ɸi", LandHplus = "Pi" },
            フェ = new JapanesePhoneticNotation { Hitachi = "ﾌｪ", Display = "フェ", JEITA = "フェ", IPA = "ɸe", LandHplus = "Pe" },
            フォ = new JapanesePhoneticNotation { Hitachi = "ﾌｫ", Display = "フォ", JEITA = "フォ", IPA = "ɸo", LandHplus = "Po" },

            ムァ = new JapanesePhoneticNotation { Hitachi = "ﾑｧ", Display = "ムァ", JEITA = "ムァ", IPA = "mʷa", LandHplus = "m%wa" },
            ムィ = new JapanesePhoneticNotation { Hitachi = "ﾑｨ", Display = "ムィ", JEITA = "ムィ", IPA = "mʷi", LandHplus = "m%wi" },
            ムェ = new JapanesePhoneticNotation { Hitachi = "ﾑｪ", Display = "ムェ", JEITA = "ムェ", IPA = "mʷe", LandHplus = "m%we" },
            ムォ = new JapanesePhoneticNotation { Hitachi = "ﾑｫ", Display = "ムォ", JEITA = "ムォ", IPA = "mʷo", LandHplus = "m%wo" },

            ルァ = new JapanesePhoneticNotation { Hitachi = "ﾙｧ", Display = "ルァ", JEITA = "ルァ", IPA = "ɾʷa", LandHplus = "r6%wa" },
            ルィ = new JapanesePhoneticNotation { Hitachi = "ﾙｨ", Display = "ルィ", JEITA = "ルィ", IPA = "ɾʷi", LandHplus = "r6%wi" },
            ルェ = new JapanesePhoneticNotation { Hitachi = "ﾙｪ", Display = "ルェ", JEITA = "ルェ", IPA = "ɾʷe", LandHplus = "r6%we" },
            ルォ = new JapanesePhoneticNotation { Hitachi = "ﾙｫ", Display = "ルォ", JEITA = "ルォ", IPA = "ɾʷo", LandHplus = "r6%wo" },

            グァ = new JapanesePhoneticNotation { Hitachi = "ｸﾞｧ", Display = "グァ", JEITA = "グァ", IPA = "gʷa", LandHplus = "g%wa" },
            グィ = new JapanesePhoneticNotation { Hitachi = "ｸﾞｨ", Display = "グィ", JEITA = "グィ", IPA = "gʷi", LandHplus = "g%wi" },
            グェ = new JapanesePhoneticNotation { Hitachi = "ｸﾞｪ", Display = "グェ", JEITA = "グェ", IPA = "gʷe", LandHplus = "g%we" },
            グォ = new JapanesePhoneticNotation { Hitachi = "ｸﾞｫ", Display = "グォ", JEITA = "グォ", IPA = "gʷo", LandHplus = "g%wo" },

            ク゚ァ = new JapanesePhoneticNotation { Hitachi = "ｸﾟｧ", Display = "ク゚ァ", JEITA = "ク゚ァ", IPA = "ŋʷa", LandHplus = "nK%wa" },
            ク゚ィ = new JapanesePhoneticNotation { Hitachi = "ｸﾟｨ", Display = "ク゚ィ", JEITA = "ク゚ィ", IPA = "ŋʷi", LandHplus = "nK%wi" },
            ク゚ェ = new JapanesePhoneticNotation { Hitachi = "ｸﾟｪ", Display = "ク゚ェ", JEITA = "ク゚ェ", IPA = "ŋʷe", LandHplus = "nK%we" },
            ク゚ォ = new JapanesePhoneticNotation { Hitachi = "ｸﾟｫ", Display = "ク゚ォ", JEITA = "ク゚ォ", IPA = "ŋʷo", LandHplus = "nK%wo" },

            ズァ = new JapanesePhoneticNotation { Hitachi = "ｽﾞｧ", Display = "ズァ", JEITA = "ズァ", IPA = "d͡za", LandHplus = "d&za" },
            ズゥィ = new JapanesePhoneticNotation { Hitachi = "ｽﾞｩｨ", Display = "ズゥィ", JEITA = "ズゥィ", IPA = "d͡zi", LandHplus = "d&zi" },
            ズェ = new JapanesePhoneticNotation { Hitachi = "ｽﾞｪ", Display = "ズェ", JEITA = "ズェ", IPA = "d͡ze", LandHplus = "d&ze" },
            ズォ = new JapanesePhoneticNotation { Hitachi = "ｽﾞｫ", Display = "ズォ", JEITA = "ズォ", IPA = "d͡zo", LandHplus = "d&zo" },

            ドゥァ = new JapanesePhoneticNotation { Hitachi = "ﾄﾞｩｧ", Display = "ドゥァ", JEITA = "ドゥァ", IPA = "dʷa", LandHplus = "d%wa" },
            ドゥィ = new JapanesePhoneticNotation { Hitachi = "ﾄﾞｩｨ", Display = "ドゥィ", JEITA = "ドゥィ", IPA = "dʷi", LandHplus = "d%wi" },
            ドゥェ = new JapanesePhoneticNotation { Hitachi = "ﾄﾞｩｪ", Display = "ドゥェ", JEITA = "ドゥェ", IPA = "dʷe", LandHplus = "d%we" },
            ドゥォ = new JapanesePhoneticNotation { Hitachi = "ﾄﾞｩｫ", Display = "ドゥォ", JEITA = "ドゥォ", IPA = "dʷo", LandHplus = "d%wo" },

            ブァ = new JapanesePhoneticNotation { Hitachi = "ﾌﾞｧ", Display = "ブァ", JEITA = "ブァ", IPA = "bʷa", LandHplus = "b%wa" },
            ブィ = new JapanesePhoneticNotation { Hitachi = "ﾌﾞｨ", Display = "ブィ", JEITA = "ブィ", IPA = "bʷi", LandHplus = "b%wi" },
            ブェ = new JapanesePhoneticNotation { Hitachi = "ﾌﾞｪ", Display = "ブェ", JEITA = "ブェ", IPA = "bʷe", LandHplus = "b%we" },
            ブォ = new JapanesePhoneticNotation { Hitachi = "ﾌﾞｫ", Display = "ブォ", JEITA = "ブォ", IPA = "bʷo", LandHplus = "b%wo" },

            ヴゥァ = new JapanesePhoneticNotation { Hitachi = "ｳﾞｩｧ", Display = "ヴゥァ", JEITA = "ヴゥァ", IPA = "vʷa", LandHplus = "v%wa" },
            ヴゥィ = new JapanesePhoneticNotation { Hitachi = "ｳﾞｩｨ", Display = "ヴゥィ", JEITA = "ヴゥィ", IPA = "vʷi", LandHplus = "v%wi" },
            ヴゥェ = new JapanesePhoneticNotation { Hitachi = "ｳﾞｩｪ", Display = "ヴゥェ", JEITA = "ヴゥェ", IPA = "vʷe", LandHplus = "v%we" },
            ヴゥォ = new JapanesePhoneticNotation { Hitachi = "ｳﾞｩｫ", Display = "ヴゥォ", JEITA = "ヴゥォ", IPA = "vʷo", LandHplus = "v%wo" },

            プァ = new JapanesePhoneticNotation { Hitachi = "ﾌﾟｧ", Display = "プァ", JEITA = "プァ", IPA = "pʷa", LandHplus = "p%wa" },
            プィ = new JapanesePhoneticNotation { Hitachi = "ﾌﾟｨ", Display = "プィ", JEITA = "プィ", IPA = "pʷi", LandHplus = "p%wi" },
            プェ = new JapanesePhoneticNotation { Hitachi = "ﾌﾟｪ", Display = "プェ", JEITA = "プェ", IPA = "pʷe", LandHplus = "p%we" },
            プォ = new JapanesePhoneticNotation { Hitachi = "ﾌﾟｫ", Display = "プォ", JEITA = "プォ", IPA = "pʷo", LandHplus = "p%wo" },

            Accent = new JapanesePhoneticNotation { Hitachi = "'", Display = "アクセント", JEITA = "'", IPA = "ˈ", LandHplus = "'" },
            SentenceSplit = new JapanesePhoneticNotation { Hitachi = "/", Display = "文節区切り", JEITA = "/", IPA = "|", LandHplus = "#" },
            PhraseSplit = new JapanesePhoneticNotation { Hitachi = "|", Display = "フレーズ区切り", JEITA = "|", IPA = "||", LandHplus = "_" },
            End = new JapanesePhoneticNotation { Hitachi = ".", Display = "拍強調/文末", JEITA = ".", IPA = ".", LandHplus = "." },
            Question = new JapanesePhoneticNotation { Hitachi = "?", Display = "文末疑問符", JEITA = "?", IPA = "?", LandHplus = "?" };

        /// <summary>
        /// Every row has five cells in the vowel order ア, イ, ウ, エ, オ, but the planes have different
        /// row counts (A1 16, C2 13), so check the length of each plane. Gaps and whole empty rows
        /// are null, so check each cell for null as well. In the A planes, a marked-variant row
        /// follows its base row in the same columns, for example キ_ sits below キ. All B rows leave
        /// column 1 empty and all C rows leave column 2 empty. Static initialisers run in text
        /// order, so these grids must stay below the entries; if moved above, they would capture
        /// nulls.
        /// </summary>
        public static readonly JapanesePhoneticNotation[][]
            PlaneS1 = new[]{new[] { Accent, SentenceSplit, PhraseSplit, End, Question }
            }, PlaneS2 = new[]{new[] { ン, ッ, ー, null, null }
            }, PlaneA1 = new[]{new[] { ア, イ, ウ, エ, オ }, new[] { カ, キ, ク, ケ, コ }, new[] { null, キ_, ク_, null, null }, new[] { サ, シ, ス, セ, ソ }, new[] { null, シ_, ス_, null, null }, new[] { null, スィ, null, null, null }, new[] { タ, チ, ツ, テ, ト }, new[] { null, チ_, ツ_, null, null }, new[] { null, ティ, トゥ, null, null }, new[] { ナ, ニ, ヌ, ネ, ノ }, new[] { ハ, ヒ, フ, ヘ, ホ }, new[] { null, ヒ_, フ_, null, null }, new[] { マ, ミ, ム, メ, モ }, new[] { ヤ, null, ユ, イェ, ヨ }, new[] { ラ, リ, ル, レ, ロ }, new[] { ワ, ウィ, null, ウェ, ウォ }
            }, PlaneA2 = new[]{new JapanesePhoneticNotation[5], new[] { ガ, ギ, グ, ゲ, ゴ }, new[] { カ゚, キ゚, ク゚, ケ゚, コ゚ }, new[] { ザ, ジ, ズ, ゼ, ゾ }, new[] { null, ズィ, null, null, null }, new JapanesePhoneticNotation[5], new[] { ダ, ディ, ドゥ, デ, ド }, new JapanesePhoneticNotation[5], new JapanesePhoneticNotation[5], new JapanesePhoneticNotation[5], new[] { バ, ビ, ブ, ベ, ボ }, new[] { ヴァ, ヴィ, ヴ, ヴェ, ヴォ }, new[] { パ, ピ, プ, ペ, ポ }, new[] { null, ピ_, プ_, null, null }
            }, PlaneB1 = new[]{new JapanesePhoneticNotation[5], new[] { キャ, null, キュ, キェ, キョ }, new[] { null, null, キュ_, null, null }, new[] { シャ, null, シュ, シェ, ショ }, new[] { null, null, シュ_, null, null }, new JapanesePhoneticNotation[5], new[] { チャ, null, チュ, チェ, チョ }, new[] { null, null, チュ_, null, null }, new[] { テャ, null, テュ, ティェ, テョ }, new[] { ニャ, null, ニュ, ニェ, ニョ }, new[] { ヒャ, null, ヒュ, ヒェ, ヒョ }, new[] { null, null, ヒュ_, null, null }, new[] { フャ, null, フュ, フィェ, フョ }, new[] { ミャ, null, ミュ, ミェ, ミョ }, new[] { リャ, null, リュ, リェ, リョ }
            }, PlaneB2 = new[]{new JapanesePhoneticNotation[5], new[] { ギャ, null, ギュ, ギェ, ギョ }, new[] { キ゚ャ, null, キ゚ュ, キ゚ェ, キ゚ョ }, new[] { ジャ, null, ジュ, ジェ, ジョ }, new JapanesePhoneticNotation[5], new JapanesePhoneticNotation[5], new[] { デャ, null, デュ, ディェ, デョ }, new JapanesePhoneticNotation[5], new JapanesePhoneticNotation[5], new JapanesePhoneticNotation[5], new[] { ビャ, null, ビュ, ビェ, ビョ }, new[] { ヴャ, null, ヴュ, ヴィェ, ヴョ }, new[] { ピャ, null, ピュ, ピェ, ピョ }, new[] { null, null, ピュ_, null, null }
            }, PlaneC1 = new[]{new JapanesePhoneticNotation[5], new[] { クァ, クィ, null, クェ, クォ }, new JapanesePhoneticNotation[5], new[] { スァ, スゥィ, null, スェ, スォ }, new JapanesePhoneticNotation[5], new JapanesePhoneticNotation[5], new[] { ツァ, ツィ, null, ツェ, ツォ }, new[] { トゥァ, トゥィ, null, トゥェ, トゥォ }, new JapanesePhoneticNotation[5], new[] { ヌァ, ヌィ, null, ヌェ, ヌォ }, new[] { ファ, フィ, null, フェ, フォ }, new JapanesePhoneticNotation[5], new[] { ムァ, ムィ, null, ムェ, ムォ }, new[] { ルァ, ルィ, null, ルェ, ルォ }
            }, PlaneC2 = new[]{new JapanesePhoneticNotation[5], new[] { グァ, グィ, null, グェ, グォ }, new[] { ク゚ァ, ク゚ィ, null, ク゚ェ, ク゚ォ }, new[] { ズァ, ズゥィ, null, ズェ, ズォ }, new JapanesePhoneticNotation[5], new JapanesePhoneticNotation[5], new[] { ドゥァ, ドゥィ, null, ドゥェ, ドゥォ }, new JapanesePhoneticNotation[5], new JapanesePhoneticNotation[5], new JapanesePhoneticNotation[5], new[] { ブァ, ブィ, null, ブェ, ブォ }, new[] { ヴゥァ, ヴゥィ, null, ヴゥェ, ヴゥォ }, new[] { プァ, プィ, null, プェ, プォ }
            };
    }
}
