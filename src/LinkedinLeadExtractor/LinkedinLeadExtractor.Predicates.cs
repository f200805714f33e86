/*
 * Static helpers for the main form: predicates over browser DOM elements, query-string and CSV
 * splitting, and byte-to-string steps. Each is a single expression suited to LINQ calls such as
 * Where, Select and Aggregate. Element tests read attributes through HtmlElement.GetAttribute,
 * which returns an empty string for a missing attribute. None of the helpers keeps state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LinkedinLeadExtractor
{
    public partial class LinkedinLeadExtractor : System.Windows.Forms.Form
	{
		/// <summary>
		/// Case-insensitive substring test on href, so a link matches if vsearch/p appears anywhere
		/// in its URL.
		/// </summary>
		private static bool IsSearchPeopleLink(HtmlElement anchor)
		{
			return anchor.GetAttribute("href").ToLower().Contains("vsearch/p");
		}

		/// <summary>
		/// The key is everything before the first '='; a pair with no '=' returns the whole string.
		/// </summary>
		private static string GetQueryKey(string pair)
		{
			return pair.Split('=')[0];
		}
		
		/// <summary>
		/// Returns only the text between the first and second '=', percent-decoded: "id=a%20b"
		/// gives "a b" and "k=x=y" gives "x". A pair with no '=' throws IndexOutOfRangeException,
		/// and '+' is left as '+'.
		/// </summary>
		private static string GetQueryValue(string pair)
		{
			return Uri.UnescapeDataString(pair.Split('=')[1]);
		}

		/// <summary>
		/// Case-sensitive substring test, so id, pid and memberid match but ID does not.
		/// </summary>
		private static bool IsIdKey(KeyValuePair<string, string> keys)
		{
			return keys.Key.Contains("id");
		}
		
		/// <summary>
		/// The WebBrowser DOM exposes the class attribute as className. The match is exact, so an
		/// element carrying several classes does not match.
		/// </summary>
		private static bool IsPublicProfileElement(HtmlElement element)
		{
			return element.GetAttribute("className") == "view-public-profile";
		}
		
		private static bool IsSkillsSection(HtmlElement element)
		{
			return element.GetAttribute("className") == "skills-section";
		}

		/// <summary>
		/// Returns direct children only, cast lazily; deeper descendants are not included.
		/// </summary>
		private static IEnumerable<HtmlElement> GetChildElements(HtmlElement element)
		{
			return element.Children.Cast<HtmlElement>();
		}
		
		private static bool IsMemberConnections(HtmlElement element)
		{
			return element.GetAttribute("className") == "member-connections";
		}
		
		/// <summary>
		/// Only the length is checked, so whitespace-only text counts as a record and null throws.
		/// </summary>
		private static bool IsNotEmptyRecord(string rec)
		{
			return rec.Length > 0;
		}

		/// <summary>
		/// Substring match, so hrefs with page_num=20 or page_num=25 also match.
		/// </summary>
		private static bool IsPageTwoLink(HtmlElement anchor)
		{
			return anchor.GetAttribute("href").ToLower().Contains("page_num=2");
		}
		
		private static bool IsPageTwoLinkAlt(HtmlElement anchor)
		{
			return anchor.GetAttribute("href").ToLower().Contains("page_num=2");
		}
		
		/// <summary>
		/// Matches a page number carried in the URL fragment; #page=21 also matches.
		/// </summary>
		private static bool IsPageTwoHashLink(HtmlElement anchor)
		{
			return anchor.GetAttribute("href").ToLower().Contains("#page=2");
		}
		
		/// <summary>
		/// Uses the same splitting rules as GetQueryKey and GetQueryValue.
		/// </summary>
		private static string GetParamKey(string pair)
		{
			return pair.Split('=')[0];
		}
		
		private static string GetParamValue(string pair)
		{
			return Uri.UnescapeDataString(pair.Split('=')[1]);
		}

		private static bool IsIdParam(KeyValuePair<string, string> keys)
		{
			return keys.Key.Contains("id");
		}
		
		/// <summary>
		/// Identity projection that returns its argument unchanged.
		/// </summary>
		private static string SelectEmail(string email)
		{
			return email;
		}
		
		private static bool IsNonEmpty(string str)
		{
			return str.Length > 0;
		}

		/// <summary>
		/// Each numbered pair is a zero-byte filter plus a fold step that appends a byte as a
		/// character, shaped for Where and Aggregate.
		/// </summary>
		private static bool IsNonZeroByte1(byte b)
		{
			return b != 0;
		}
		
		/// <summary>
		/// (char)b maps bytes 0 to 255 to the same UTF-16 code units, so 0x41 becomes 'A'. No
		/// multi-byte decoding happens, and each call builds a new string.
		/// </summary>
		private static string AppendByteChar1(string current, byte b)
		{
			return current + (char)b;
		}

		private static bool IsNonZeroByte2(byte b)
		{
			return b != 0;
		}
		
		private static string AppendByteChar2(string current, byte b)
		{
			return current + (char)b;
		}

		private static bool IsNonZeroByte3(byte b)
		{
			return b != 0;
		}
		
		private static string AppendByteChar3(string current, byte b)
		{
			return current + (char)b;
		}

		private static bool IsNonZeroByte4(byte b)
		{
			return b != 0;
		}
		
		private static string AppendByteChar4(string current, byte b)
		{
			return current + (char)b;
		}

		private static bool IsNonZeroByte5(byte b)
		{
			return b != 0;
		}
		
		private static string AppendByteChar5(string current, byte b)
		{
			return current + (char)b;
		}

		private static bool IsNonZeroByte6(byte b)
		{
			return b != 0;
		}
		
		private static string AppendByteChar6(string current, byte b)
		{
			return current + (char)b;
		}

		private static bool IsNonZeroByte7(byte b)
		{
			return b != 0;
		}
		
		private static string AppendByteChar7(string current, byte b)
		{
			return current + (char)b;
		}

		private static bool IsNonZeroByte8(byte b)
		{
			return b != 0;
		}
		
		private static string AppendByteChar8(string current, byte b)
		{
			return current + (char)b;
		}

		private static bool IsNonZeroByte9(byte b)
		{
			return b != 0;
		}
		
		private static string AppendByteChar9(string current, byte b)
		{
			return current + (char)b;
		}

		private static bool IsNonZeroByte10(byte b)
		{
			return b != 0;
		}
		
		private static string AppendByteChar10(string current, byte b)
		{
			return current + (char)b;
		}

		private static bool IsNonZeroByte11(byte b)
		{
			return b != 0;
		}
		
		private static string AppendByteChar11(string current, byte b)
		{
			return current + (char)b;
		}

		private static bool IsNonZeroByte12(byte b)
		{
			return b != 0;
		}
		
		private static string AppendByteChar12(string current, byte b)
		{
			return current + (char)b;
		}

		private static bool IsNonZeroByte13(byte b)
		{
			return b != 0;
		}
		
		private static string AppendByteChar13(string current, byte b)
		{
			return current + (char)b;
		}

		private static bool IsNonZeroByte14(byte b)
		{
			return b != 0;
		}
		
		private static string AppendByteChar14(string current, byte b)
		{
			return current + (char)b;
		}

		/// <summary>
		/// Splits on every comma with no quote handling, so a,"b,c" yields three fields. An empty
		/// line yields a single empty string.
		/// </summary>
		private static string[] SplitCsvLine(string line)
		{
			return line.Split(new char[]
			{
				','
			});
		}

		/// <summary>
		/// True for any non-empty array; a null array throws.
		/// </summary>
		private static bool HasFields(string[] rec)
		{
			return rec.Length > 0;
		}
	}
}
