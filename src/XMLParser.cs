/// <summary>
/// Extracts the attributes of each puzzlepack element in an XML string into hashtables, using plain
/// string searches instead of an XML parser. ParseString strips the header and the root wrapper,
/// then repeatedly reads the first remaining puzzlepack element's attributes and cuts that element
/// off until none is found.
/// </summary>
public class XMLParser {
	//
	// PUBLIC METHODS
	//
	
	public System.Collections.Hashtable[] ParseString (string aXMLString) {
		System.Collections.ArrayList aList = new System.Collections.ArrayList();
		
		aXMLString = RemoveXMLHeaderTag(aXMLString);
		// The header must go first, because RemoveRootTag takes the first ">" in the string as the
		// end of the root's opening tag.
		aXMLString = RemoveRootTag(aXMLString);
		
		// Loop through and get all nodes
		System.Collections.Hashtable aNodeAttributesHashTable = GetElementAttributes(aXMLString, "puzzlepack");
		// Each pass reads and then removes the first remaining element, so the tables come out in
		// document order; if no element matches, an empty array is returned.
		while (aNodeAttributesHashTable != null) {
			aList.Add(aNodeAttributesHashTable);
			aXMLString = RemoveBodyTag(aXMLString);
			aNodeAttributesHashTable = GetElementAttributes(aXMLString, "puzzlepack");
		}
		
		return (System.Collections.Hashtable[])aList.ToArray(typeof(System.Collections.Hashtable));
	}


	//
	// PRIVATE METHODS
	//
	
	private System.Collections.Hashtable GetElementAttributes (string aXMLString, string aElementName) {
		int aStartIndex = aXMLString.IndexOf ("<" + aElementName + " ");
		// This is the first ">" anywhere in the string, not the one after the element; if it does
		// not lie after the start, null is returned.
		int aEndIndex = aXMLString.IndexOf (">");
		if (aStartIndex > -1 && aEndIndex > aStartIndex) {
			System.Collections.Hashtable aTempHashTable = new System.Collections.Hashtable();
			
			// Skips "<", the name and the space: for <puzzlepack id="3"/>, data starts at 12 and
			// ">" is at 19, giving id="3"/, from which the regex still takes id and 3.
			int aStartDataIndex = aStartIndex + 2 + aElementName.Length;
			int aLength = aEndIndex - aStartDataIndex;
			
			string aTagArgsString = aXMLString.Substring(aStartDataIndex, aLength);
			aTagArgsString = aTagArgsString.Trim();
			
			// Each attribute is key="value"; a quoted value may hold spaces, and the closing "/" may
			// follow the last value directly.
			System.Text.RegularExpressions.MatchCollection aMatches = System.Text.RegularExpressions.Regex.Matches(aTagArgsString, "([^\\s=]+)\\s*=\\s*(\"[^\"]*\"|'[^']*')");
			for (int i = 0; i < aMatches.Count; i++) {
				string aKey = aMatches[i].Groups[1].Value;
				string aValue = aMatches[i].Groups[2].Value;
				
				// Remove beginning and ending quotation
				aTempHashTable[aKey] = aValue.Substring(1, aValue.Length-2);
			}
			return aTempHashTable;
		}
		return null;
	}

	private string RemoveBodyTag (string aXMLString) {
		int aStartIndex = aXMLString.IndexOf ("<puzzlepack");
		// Cuts through the first "/>", so elements are expected to be self-closing.
		int aEndIndex = aXMLString.IndexOf ("/>");
		if (aStartIndex > -1 && aEndIndex > aStartIndex) {
			int aStartDataIndex = aEndIndex + 2;
			
			aXMLString = aXMLString.Substring(aStartDataIndex);
		}
		
		return aXMLString;
	}

	private string RemoveRootTag (string aXMLString) {
		int aStartIndex = aXMLString.IndexOf (">");
		int aEndIndex = aXMLString.IndexOf ("</puzzlepacks>");
		if (aStartIndex > -1 && aEndIndex > aStartIndex) {
			// Skips the ">" of the root opening tag.
			int aStartDataIndex = aStartIndex + 1;
			int aLength = aEndIndex - aStartDataIndex;
			
			aXMLString = aXMLString.Substring(aStartDataIndex, aLength);
		}
		return aXMLString;
	}

	private string RemoveXMLHeaderTag (string aXMLString) {
		int aStartIndex = aXMLString.IndexOf ("<?xml");
		int aEndIndex = aXMLString.IndexOf ("?>");
		if (aStartIndex > -1 && aEndIndex > aStartIndex) {
			// Adding 3 skips "?>" and one more character, such as a line break after the header.
			int aStartDataIndex = aEndIndex+3;
			
			aXMLString = aXMLString.Substring(aStartDataIndex);
		}
		return aXMLString;
	}
}
