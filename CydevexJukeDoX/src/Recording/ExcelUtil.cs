/*
 * Converts between zero-based column indexes and Excel column letters in both directions, so
 * ToIntIndex undoes ToExcelColumn. Two private helpers split a cell name such as "B12" into "B"
 * and "12".
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Cydevex.JukeDoX.Recording {
	/// <summary>
	/// ExcelユーティリティClass ---
	/// </summary>
	public static class ExcelUtil {
		/// <summary>
		/// インデックスをエクセルのセル識別子に変換 ---
		/// </summary>
		public static string ToExcelColumn( int index ) {
			if ( index < 0 ) throw new ArgumentException();

			var ret = "";

			// Letters count in base 26 with no zero digit, so the loop subtracts one after each
			// division. For 26, the remainder 0 gives 'A' and leaves index 0, which gives a second
			// 'A', returning "AA".
			do {
				// 変換結果に 先頭から代入
				ret = Convert.ToChar( ( index % 26 ) + 65 ) + ret;

				// 26で除算して商を代入
				index = ( index / 26 ) - 1;
			} while ( index > -1 );

			return ret;
		}

		public static int ToIntIndex( string excelIndex ) {
			if ( string.IsNullOrWhiteSpace( excelIndex ) ) throw new ArgumentException();
			var cs = excelIndex.ToCharArray();

			// 大文字だけを許可
			if ( !cs.All( c => c >= 'A' && c <= 'Z' ) ) throw new ArgumentException();

			// Each letter is worth 1 to 26 at its place. For "AA" the sum is 1 + 26 = 27, so 26 is
			// returned.
			var ret   = 0;
			var place = 0; // 1の位 = 0 -> 10の位 = 1 -> 100の位 = 2 -> 1000の位 = 3...
			// 文字列を1の位から逆順にループ
			foreach ( var c in cs.Reverse() ) {
				// キャラクタから数値を書き出し
				var n = ( ( c - 64 ) * ( int ) Math.Pow( 26 , place ) );
				ret += n;
				place += 1;
			}
			// 最終的な出力 名前は26スタートで、実際は -> 0スタートなので - 1して返す
			return ret - 1;
		}

		/// <summary>
		/// 正規表現を使って名前と値に分解
		/// </summary>
		private static string GetColumnName( string cellName ) {
			var reg = new Regex( "^[A-Za-z]+" );
			return reg.Match( cellName ).Value;
		}

		/// <summary>
		/// 正規表現を使って名前と値に分解
		/// </summary>
		private static string GetRowName( string cellName ) {
			var reg = new Regex( @"\d+$" );
			return reg.Match( cellName ).Value;
		}
	}
}
