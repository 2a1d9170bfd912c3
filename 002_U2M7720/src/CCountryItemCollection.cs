/*
 * Loads a country list from Country.db and an operator table from Operaters_Name.db, then answers
 * lookups against them and gathers provisioning XML for a chosen operator. The constructor picks
 * one root folder for every data file and loads the operator table; GetCountryList must run before
 * countries are indexed, though GetCountryName calls it when the list is empty. IMSI lookups first
 * search the operator table by a 5- or 6-character prefix, then fall back to the Conn_Mapping
 * section of Conn_Mapping.db. IsSkipUI and GetMappingString store the matched prefix in m_szMCCMNC
 * for later lookups. DoProvision fills five XML fields through GetMultiXML, then hands all five to
 * a COM provisioning interface.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.IO;
using Microsoft.Phone.InteropServices;

using HTC.Debug;

namespace U2M7720
{
	/// <summary>
	/// A list of country entries that is also the loader for country, operator and mapping data;
	/// each entry can cache its own operator list.
	/// </summary>
	public class CCountryItemCollection : List<CCountryItem>
	{
		/// <summary>
		/// Last MCC/MNC entry matched in Conn_Mapping.db or Cust_Mapping.db; GetOperatorList
		/// records it on operators found through a mapping.
		/// </summary>
		private string m_szMCCMNC = "";
		/// <summary>
		/// Prefix for every data file path; the constructor may switch it to the sample folder.
		/// </summary>
		private string m_szRootFolderPath = "\\windows\\";
		private string m_szCustClearProvFileName = "CustClear.provxml";
		/// <summary>
		/// Locale key; a data line whose key equals it overrides the default display name.
		/// </summary>
		private string m_szLocal = "";
		private CFileAccess m_cFileAccess;
		/// <summary>
		/// When true, operator lookups keep only the first matching table entry.
		/// </summary>
		private bool m_bNoUI = false;
		private COperatorItemCollection m_cOperatorTable;
		/// <summary>
		/// Operators whose folder starts with 404 or 405, in file order; returned whole for
		/// countries with those codes.
		/// </summary>
		private COperatorItemCollection m_cIndia;
		/// <summary>
		/// The five XML fields are filled in order by GetMultiXML and read by DoProvision.
		/// </summary>
		private string m_szXML1 = "";
		private string m_szXML2 = "";
		private string m_szXML3 = "";
		private string m_szXML4 = "";
		private string m_szXML5 = "";

		public CCountryItemCollection(string szLocal)
		{
			HTCDebug.LogReg("[CCountryItemCollection]+ szLocal:{0}", szLocal);
			m_szLocal = szLocal;
			string szDocFolderPath = "\\CSWM7_sample\\";
			// The sample folder is used only when its Country.db exists and reads as non-empty
			// text; otherwise the root stays \windows\.
			try
			{
				m_cFileAccess = new CFileAccess();
				if (false == m_cFileAccess.IsFileExist("\\CSWM7_sample\\Country.db"))
				{
					HTCDebug.LogReg("[CCountryItemCollection]File not under \\CSWM7_sample\\");
					m_szRootFolderPath = "\\windows\\";
				}
				else{
					string szTestString = m_cFileAccess.GetFileString("\\CSWM7_sample\\Country.db");
					if ("" == szTestString)
					{
						HTCDebug.LogReg("[CCountryItemCollection]No file read under \\CSWM7_sample\\");
						m_szRootFolderPath = "\\windows\\";
					}
					else{
						m_szRootFolderPath = szDocFolderPath;
					}
				}
				// The operator table is loaded once, from whichever root was just chosen.
				m_cOperatorTable = GetOperatorTable();
			}
			catch (System.Exception objExc)
			{
				HTCDebug.LogReg("[CCountryItemCollection]exc.Msg {0}", objExc.Message);
			}
			HTCDebug.LogReg("[CCountryItemCollection]-");
		}

		/// <summary>
		/// Returns false only when Country.db is missing or empty. Sorting has to come before
		/// merging, because CombineSameCountryItem compares each item only with its neighbour.
		/// </summary>
		public bool GetCountryList()
		{
			HTCDebug.LogReg("[GetCountryList]+");
			bool bRet = false;

			StreamReader sReader = null;
			sReader = GetFileStream(m_szRootFolderPath + "Country.db");
			if (sReader != null)
			{
				ParseFile(sReader);
				Sort(ComparerCountryItem);
				CombineSameCountryItem();
				bRet = true;
			}
			else{
				HTCDebug.LogReg("[GetCountryList]sReader = null");
			}
			HTCDebug.LogReg("[GetCountryList]-");
			return bRet;
		}

		/// <summary>
		/// A "[code]" line starts a new item; later "key=value" lines name the last item. Because
		/// defaultDisplay fills only an empty name and a locale key always overwrites, the locale
		/// name wins in either order: "[466]", "defaultDisplay=X", then a locale line with "Y"
		/// gives Y, and so does the reverse order. A key line before any bracket line indexes item
		/// -1 and throws.
		/// </summary>
		private void ParseFile(StreamReader sReader)
		{
			string szTmpLine = "";
			// GetFileStream returns a reader only for non-empty text, so this first line is never
			// null.
			szTmpLine = sReader.ReadLine();
			int nItemCount = 0;
			do{
				int nFirstBracket = szTmpLine.IndexOf("[");
				int nEndBracket = szTmpLine.IndexOf("]");
				if (0 <= nFirstBracket && nFirstBracket <= nEndBracket) // bracket
				{
					string szCountryCode = szTmpLine.Substring(nFirstBracket + 1, nEndBracket - nFirstBracket - 1);
					AddCountryItem(szCountryCode, nItemCount);
					nItemCount++;
				}
				else{
					int nEqual = szTmpLine.IndexOf("=");
					if (0 <= nEqual) // has '='
					{
						string szKeyTag = szTmpLine.Substring(0, nEqual);
						string szKeyValue = szTmpLine.Substring(nEqual + 1);
						switch (szKeyTag)
						{
							case "defaultDisplay":
							if (this[nItemCount - 1].DisplayName == "")
							{
								this[nItemCount - 1].DisplayName = szKeyValue;
							}
							break;

							default:
							if (szKeyTag == m_szLocal)
							{
								this[nItemCount - 1].DisplayName = szKeyValue;
							}
							break;
						}
					}
				}
				szTmpLine = sReader.ReadLine();
			}while(null != szTmpLine);
		}

		/// <summary>
		/// Merges each run of equal display names into the run's last item. For sorted A(310),
		/// A(311), A(312): item 1 becomes [311,310], item 2 becomes [312,311,310], and indices 0
		/// and 1 are queued. A predecessor code equal to the item's own first code is not copied.
		/// </summary>
		private void CombineSameCountryItem()
		{
			HTCDebug.LogReg("[CombineSameCountryItem]+");
			try
			{
				Collection<int> Deletelist = new Collection<int>();
				foreach (CCountryItem tmpitem in this){
					int nItemIndex = this.IndexOf(tmpitem);
					if (0 < nItemIndex && this[nItemIndex].DisplayName == this[nItemIndex-1].DisplayName)
					{
						for (int i=0; i< this[nItemIndex-1].CountryCode.Count; i++)
						{
							string szCountryCode = this[nItemIndex-1].CountryCode[i];
							if (szCountryCode != this[nItemIndex].CountryCode[0])
							{
								this[nItemIndex].CountryCode.Add(szCountryCode);
							}
						}
						Deletelist.Add(nItemIndex-1);
					}
				}
				// Removal runs from the highest index down, so the queued indices stay valid while
				// items are removed.
				for (int i=Deletelist.Count-1; i>=0; i--)
				{
					Remove(this[Deletelist[i]]);
				}
			}
			catch (System.Exception objExc)
			{
				HTCDebug.LogReg("[CombineSameCountryItem]exc.Msg {0}", objExc.Message);
			}
			HTCDebug.LogReg("[CombineSameCountryItem]-");
		}
		/// <summary>
		/// Items with a null name sort first. All others are ordered by the culture-sensitive
		/// string.Compare.
		/// </summary>
		private int ComparerCountryItem(CCountryItem A, CCountryItem B)
		{
			if (A.DisplayName == null)
			{
				if (B.DisplayName == null)
					return 0;
				else
					return -1;
			}
			else
			{
				if (B.DisplayName == null)
					return 1;
				else
					return string.Compare(A.DisplayName, B.DisplayName);
			}
		}
		
		private void AddCountryItem(string szCountryCode, int nItemCount)
		{
			try
			{
				CCountryItem objCountryItem = new CCountryItem();
				objCountryItem.CountryCode.Add(szCountryCode);
				// InsertIndex keeps the item's position in the file, before sorting.
				objCountryItem.InsertIndex = nItemCount;
				Add(objCountryItem);
			}
			catch (System.Exception objExc)
			{
				HTCDebug.LogReg("[AddCountryItem]exc.Msg {0} ", objExc.Message);
			}
		}

		/// <summary>
		/// GetOperatorList(string, ...) recomputes this flag in OOBE and SIM-change modes; in other
		/// modes the last value stays.
		/// </summary>
		public bool NoUI
		{
			get
			{
				return m_bNoUI;
			}
			set
			{
				m_bNoUI = value;
			}
		}

		/// <summary>
		/// The break leaves only the inner loop, so if a code appears in several items the last one
		/// wins. Returns "" when no item has the code.
		/// </summary>
		public string GetCountryName(string szMCC)
		{
			HTCDebug.LogReg("[GetCountryName]+ szMCC:{0}", szMCC);
			string szCountryName = "";
			if (this.Count == 0)
			{
				GetCountryList();
			}
			foreach (CCountryItem item in this)
			{
				foreach (string szCountryCode in item.CountryCode)
				{
					if (szMCC == szCountryCode)
					{
						szCountryName = item.DisplayName;
						break;
					}
				}
			}
			HTCDebug.LogReg("[GetCountryName]- szCountryName:{0}", szCountryName);
			return szCountryName;
		}

		/// <summary>
		/// Builds the operator list for the country at nIndex on first use, then returns the cached
		/// list. For code 404 or 405, the shared m_cIndia list is used as is, provided it exists.
		/// </summary>
		public COperatorItemCollection GetOperatorList(int nIndex)
		{
			HTCDebug.LogReg("[GetOperatorList]+ index: {0}", nIndex);
			CCountryItem objItem = this[nIndex];
			if (objItem.OperatorCollection == null)
			{
				try
				{
					objItem.OperatorCollection = new COperatorItemCollection();
					int nOperCount = m_cOperatorTable.Count();
					foreach (string szCountryCode in objItem.CountryCode)
					{
						if (szCountryCode == "404" || szCountryCode == "405")
						{
							if (m_cIndia != null)
							{
								// This assigns the shared m_cIndia collection itself, so the sort
								// below reorders the same list for every India entry.
								objItem.OperatorCollection = m_cIndia;
								break;
							}
						}
						bool bFound = false;
						// Matching entries are taken to be adjacent in the table, so the scan
						// stops at the first miss after a run of matches.
						for (int Count = 0; Count < nOperCount; Count++)
						{
							if (m_cOperatorTable[Count].FolderName.Substring(0,3) == szCountryCode)
							{
								string szTemp = m_cOperatorTable[Count].FolderName;
								int nDivide = szTemp.LastIndexOf("_");
								// The recorded MCC/MNC is the folder name up to its last
								// underscore: "510__11_3" gives "510__11".
								AddOperatorItem(szTemp, this[nIndex].OperatorCollection, szTemp.Substring(0, nDivide));
								bFound = true;
							}
							else if (bFound)
								break;
						}
					}
					objItem.OperatorCollection.SortOperatorCollection();
				}
				catch (System.Exception objExc)
				{
					HTCDebug.LogReg("[GetOperatorList]exc.Msg {0}", objExc.Message);
				}
			}
			HTCDebug.LogReg("[GetOperatorList]-");
			return objItem.OperatorCollection;
		}

		/// <summary>
		/// Collects the key part of every "key=value" line in Operaters.db. Returns null when the
		/// file is missing or empty.
		/// </summary>
		private Collection<string> GetAllFolderList()
		{
			HTCDebug.LogReg("[GetAllFolderList]+");
			Collection<string> folderlist = null;
			StreamReader sReader = null;
			sReader = GetFileStream(m_szRootFolderPath + "Operaters.db");
			if (sReader != null)
			{
				try
				{
					folderlist = new Collection<string>();
					string strTempLine = sReader.ReadLine();
					do
					{
						int nPos = -1;
						if (strTempLine != null)
						{
							nPos = strTempLine.IndexOf("=");
						}
						if (0 <= nPos)
						{
							string folder = strTempLine.Substring(0, nPos);
							folderlist.Add(folder);
						}
						strTempLine = sReader.ReadLine();
					}while(null != strTempLine);
				}
				catch (System.Exception objExc)
				{
					HTCDebug.LogReg("[GetAllFolderList]exc.Msg {0}", objExc.Message);
				}
			}
			else{
				HTCDebug.LogReg("[GetAllFolderList]sReader = null");
			}
			HTCDebug.LogReg("[GetAllFolderList]-");
			return folderlist;
		}

		/// <summary>
		/// A "[folder]" line adds an operator with an empty name, its file position, and the text
		/// before the first underscore as MCC/MNC ("510__11_3" gives "510"). Name lines then follow
		/// the same locale-over-default rule as ParseFile, using the key "displayname".
		/// </summary>
		public COperatorItemCollection GetOperatorTable()
		{
			HTCDebug.LogReg("[GetOperatorTable]+");
			COperatorItemCollection OperatorList = null;

			StreamReader sReader = null;
			sReader = GetFileStream(m_szRootFolderPath + "Operaters_Name.db");
			if (sReader != null)
			{
				try
				{
					OperatorList = new COperatorItemCollection();
					m_cIndia = new COperatorItemCollection();
					string temp = sReader.ReadLine();
					int nIndex = 0;
					bool bIndia = false;
					while (temp != null)
					{
						int firstBracket = temp.IndexOf("[");
						int sec = temp.IndexOf("]");
						if (0 <= firstBracket && firstBracket <= sec)
						{
							// A 404/405 entry is copied into m_cIndia only when the next section
							// starts, or after the loop ends, so the copy already holds the name
							// read from its lines.
							if (bIndia)
							{
								m_cIndia.AddItem(OperatorList[nIndex - 1].FolderName, OperatorList[nIndex - 1].DisplayName, nIndex - 1, OperatorList[nIndex - 1].InputMCCMNC);
								bIndia = false;
							}
							string folder = temp.Substring(firstBracket + 1, sec - firstBracket - 1);
							int pos = folder.IndexOf("_");
							OperatorList.AddItem(folder, "", nIndex, folder.Substring(0, pos));
							nIndex++;
							switch (folder.Substring(0, 3))
							{
								case "404":
								case "405":
								bIndia =true;
								break;
							}
						}
						else
						{
							int firstEq = temp.IndexOf("=");
							if ( 0 <= firstEq)
							{
								string ParseTag = temp.Substring(0, firstEq);
								string ParseValue = temp.Substring(firstEq + 1);
								switch(ParseTag)
								{
									case "displayname":
									if (OperatorList[nIndex-1].DisplayName == "")
									{
										OperatorList[nIndex-1].DisplayName = ParseValue;
									}
									break;
									
									default:
									if (ParseTag == m_szLocal)
									{
										OperatorList[nIndex-1].DisplayName = ParseValue;
									}
									break;
								}
							}
						}
						temp = sReader.ReadLine();
					}
					if (bIndia)
					{
						m_cIndia.AddItem(OperatorList[nIndex - 1].FolderName, OperatorList[nIndex - 1].DisplayName, nIndex - 1, OperatorList[nIndex - 1].InputMCCMNC);
						bIndia = false;
					}
				}
				catch (System.Exception objExc)
				{
					HTCDebug.LogReg("[GetOperatorTable]exc.Msg {0}", objExc.Message);
				}
			}
			else{
				HTCDebug.LogReg("[GetOperatorTable]sReader is null");
			}
			if (OperatorList != null)
				OperatorList.Sort(OperatorList.ComparerItemByMCCMNC);
			HTCDebug.LogReg("[GetOperatorTable]-");
			return OperatorList;
		}

		/// <summary>
		/// Always returns a collection, empty when nothing matched, except when its construction
		/// itself throws.
		/// </summary>
		public COperatorItemCollection GetOperatorList(string strIMSI, eLaunchModeType eLaunchMode)
		{
			HTCDebug.LogReg("[GetOperatorList]IMSI:{0}, LaunchMode:{1}", strIMSI, eLaunchMode);
			COperatorItemCollection objItemCollection = null;
			try{
				objItemCollection = new COperatorItemCollection();
				if ((eLaunchModeType.LAUNCHMODE_OOBE == eLaunchMode) || (eLaunchModeType.LAUNCHMODE_SIMCHANGE == eLaunchMode))
				{
					// IsSkipUI may also set m_szMCCMNC as a side effect.
					m_bNoUI = IsSkipUI(strIMSI);
				}
				if (false == GetOperatorInTable(strIMSI, "", objItemCollection, m_bNoUI))
				{
					HTCDebug.LogReg("[GetOperatorList]GetOperatorInTable not found, go mapping");
					// GetMappingString sets m_szMCCMNC when it finds a match, so the value passed
					// below is the mapping entry that matched this IMSI.
					string szMapping = GetMappingString("Conn_Mapping.db", "Conn_Mapping", strIMSI);
					if ("" != szMapping)
					{
						HTCDebug.LogReg("[GetOperatorList]GetMappingString: {0}", szMapping);
						if (false == GetOperatorInTable(szMapping, m_szMCCMNC, objItemCollection, m_bNoUI))
						{
							HTCDebug.LogReg("[GetOperatorList]GetOperatorInTable not found by mapping");
						}
						else{
							HTCDebug.LogReg("[GetOperatorList]GetOperatorInTable success by mapping");
						}
					}
					else{
						HTCDebug.LogReg("[GetOperatorList]GetMappingString not matched in mapping table");
					}
				}
				else{
					HTCDebug.LogReg("[GetOperatorList]GetOperatorInTable success");
				}
			}
			catch (System.Exception objExc)
			{
				HTCDebug.LogReg("[GetOperatorList]exc.Msg {0}", objExc.Message);
			}
			HTCDebug.LogReg("[GetOperatorList]-");
			return objItemCollection;
		}

		/// <summary>
		/// Takes the first 5 and first 6 characters of the search string, which is either an IMSI
		/// or a mapped folder name. A table entry matches when its folder contains the prefix
		/// chosen for its length. Each match is added with that prefix, or with strRealMCCMNC when
		/// one is given, as its MCC/MNC.
		/// </summary>
		private bool GetOperatorInTable(string strSearchingIMSI, string strRealMCCMNC, COperatorItemCollection OperatorCollection, bool bNoUI)
		{
			HTCDebug.LogReg("[GetOperatorInTable]+ bNoUI = {0}", bNoUI);

			string mcc = "";
			string mnc2 = "";
			if(strSearchingIMSI.Length >= 5)
			{
				mcc = strSearchingIMSI.Substring(0, 5);
				mnc2 = strSearchingIMSI.Substring(0, 6);
			}
			else{
				HTCDebug.LogReg("[GetOperatorInTable]Input IMSI length shorter then 5: {0}", strSearchingIMSI);
				return false;
			}
			int nLength = m_cOperatorTable.Count();
			bool bFound = false;
			for(int index = 0; index < nLength; index ++)
			{
				string szEntry = "";
				// Any other folder length leaves szEntry empty; IndexOf("") is 0, so such a folder
				// always counts as a match.
				if (m_cOperatorTable[index].FolderName.Length == 8)
				{
					szEntry = mcc;
				}
				else if (m_cOperatorTable[index].FolderName.Length == 9) // 510__11_3
				{
					szEntry = mnc2;
				}
				int idx = m_cOperatorTable[index].FolderName.IndexOf(szEntry);
				if ( 0 <= idx)
				{
					if (strRealMCCMNC != "")
					{
						HTCDebug.LogReg("[GetOperatorInTable]RealMCCMNC: {0}", strRealMCCMNC);
						szEntry = strRealMCCMNC;
					}
					AddOperatorItem(m_cOperatorTable[index].FolderName, OperatorCollection, szEntry);
					bFound = true;
					// In no-UI mode the first match is enough; otherwise the scan stops at the
					// first miss after a run of matches.
					if (bNoUI)
					{
						break;
					}
				}
				else if (bFound)
				{
					break;
				}
			}
			OperatorCollection.SortOperatorCollection();
			HTCDebug.LogReg("[GetOperatorInTable]- bRet:{0}", bFound);
			return bFound;
		}

		/// <summary>
		/// Scans only the [szSearchTag] section, skipping empty lines and ";" lines, and stops at
		/// the next section. A line must start with the IMSI's first three characters; its folder
		/// is the text from position 4 up to "=". With IMSI "466011234" and value "46601,466011",
		/// the first element equals the 5-character prefix, so the folder is returned and
		/// m_szMCCMNC becomes "46601". Returns "" on no match and null for an IMSI shorter than
		/// five characters.
		/// </summary>
		private string GetMappingString(string szDBName, string szSearchTag, string strIMSI)
		{
			HTCDebug.LogReg("[GetMappingString]+");
			string mcc = "";
			string mnc2 = "";
			if(strIMSI.Length >= 5)
			{
				mcc = strIMSI.Substring(0, 5);
				mnc2 = strIMSI.Substring(0, System.Math.Min(6, strIMSI.Length));
			}
			else{
				HTCDebug.LogReg("[GetMappingString]Input IMSI length shorter then 5");
				return null;
			}
			string szRet = "";
			bool bFindTag = false;
			bool bFind = false;
			StreamReader sReader = null;
			sReader = GetFileStream(m_szRootFolderPath + szDBName);
			if (sReader != null)
			{
				string strTempLine = sReader.ReadLine();
				while (strTempLine != null && !bFind)
				{
					if (strTempLine != "" && strTempLine.Substring(0, 1) != ";")
					{
						int firstBracket = strTempLine.IndexOf("[");
						int sec = strTempLine.IndexOf("]");
						if (0 <= firstBracket && firstBracket <= sec)
						{
							if (bFindTag)
							{
								break;
							}
							string TableName = strTempLine.Substring(firstBracket + 1, sec - 1);
							if (TableName == szSearchTag)
							{
								bFindTag = true;
							}
						}
						else if (bFindTag && strTempLine.Substring(0, 3) == strIMSI.Substring(0, 3))
						{
							int nFirstEquSign = strTempLine.IndexOf("=");
							if (nFirstEquSign > 0)
							{
								string szFolder = strTempLine.Substring(4, nFirstEquSign-4);
								string szTemp = strTempLine.Substring(nFirstEquSign + 1);
								// The last list element has no comma, so it is handled by the else
								// branch, which ends the loop either way.
								while (szTemp != "")
								{
									int nDivide = szTemp.IndexOf(",");
									if (nDivide > 0) // has more than 1 mapping
									{
										if (	szTemp.Substring(0, nDivide) == mcc
												|| szTemp.Substring(0, nDivide) == mnc2)
										{
											szRet = szFolder;
											m_szMCCMNC = szTemp.Substring(0, nDivide);
											bFind = true;
											break;
										}
										else{
											szTemp = szTemp.Substring(nDivide+1);
										}
									}
									else{
										if(szTemp == mcc || szTemp == mnc2)
										{
											szRet = szFolder;
											m_szMCCMNC = szTemp;
											bFind = true;
											break;
										}
										else{
											break;
										}
									}
								}
							}
						}
					}
					strTempLine = sReader.ReadLine();
				}
			}
			HTCDebug.LogReg("[GetMappingString]- {0}", szRet);
			return szRet;
		}

		/// <summary>
		/// Runs the same scan as GetMappingString over the [Skip_UI] section of Conn_Mapping.db. It
		/// returns true on the first listed prefix equal to the IMSI's 5- or 6-character prefix,
		/// and stores that prefix in m_szMCCMNC.
		/// </summary>
		private bool IsSkipUI(string strIMSI)
		{
			HTCDebug.LogReg("[IsSkipUI]+");
			bool bRet = false;

			string mcc = "";
			string mnc2 = "";
			if(strIMSI.Length >= 5)
			{
				mcc = strIMSI.Substring(0, 5);
				mnc2 = strIMSI.Substring(0, 6);
			}
			else{
				HTCDebug.LogReg("[IsSkipUI]strIMSI shorter then 5");
				return false;
			}
			StreamReader sReader = null;
			sReader = GetFileStream(m_szRootFolderPath + "Conn_Mapping.db");
			if (sReader != null)
			{
				bool bFindTag = false;
				string strTempLine = sReader.ReadLine();
				while (strTempLine != null && !bRet)
				{
					if (strTempLine != "" && strTempLine.Substring(0, 1) != ";")
					{
						int firstBracket = strTempLine.IndexOf("[");
						int sec = strTempLine.IndexOf("]");
						if (0 <= firstBracket && firstBracket <= sec)
						{
							if (bFindTag)
							{
								break;
							}
							string TableName = strTempLine.Substring(firstBracket + 1, sec - 1);
							if (TableName == "Skip_UI")
							{
								bFindTag = true;
							}
						}
						else if (bFindTag && strTempLine.Substring(0, 3) == strIMSI.Substring(0, 3))
						{
							int nFirstEquSign = strTempLine.IndexOf("=");
							if (nFirstEquSign > 0)
							{
								string szTemp = strTempLine.Substring(nFirstEquSign + 1);
								while (szTemp != "")
								{
									int nDivide = szTemp.IndexOf(",");
									if (nDivide > 0) // has more than 1 mapping
									{
										if (	szTemp.Substring(0, nDivide) == mcc
												|| szTemp.Substring(0, nDivide) == mnc2)
										{
											HTCDebug.LogReg("[IsSkipUI]{0} skip in mid", szTemp.Substring(0, nDivide));
											m_szMCCMNC = szTemp.Substring(0, nDivide);
											bRet = true;
											break;
										}
										else{
											szTemp = szTemp.Substring(nDivide+1);
										}
									}
									else{
										if(szTemp == mcc || szTemp == mnc2)
										{
											HTCDebug.LogReg("[IsSkipUI]{0} skip in end", szTemp);
											m_szMCCMNC = szTemp;
											bRet = true;
											break;
										}
										else{
											break;
										}
									}
								}
							}
						}
					}
					strTempLine = sReader.ReadLine();
				}
			}
			HTCDebug.LogReg("[IsSkipUI]-");
			return bRet;
		}

		/// <summary>
		/// Opens a fresh reader for each operator, because GetOperatorDisplayName reads its reader
		/// to the end. The name stays "" when the file is missing, and every item gets index 1.
		/// </summary>
		private void AddOperatorItem(string szFolderName, COperatorItemCollection OperatorCollection, string szInputMCCMNC)
		{
			StreamReader sReader = null;
			sReader = GetFileStream(m_szRootFolderPath + "Operaters_Name.db");
			string DisplayName = "";
			if (sReader != null)
			{
				DisplayName = GetOperatorDisplayName(sReader, szFolderName);
			}
			OperatorCollection.AddItem(szFolderName, DisplayName, 1, szInputMCCMNC);
		}

		/// <summary>
		/// Reads only the "[szFolderName]" section and stops at the next bracket line.
		/// "displayname" fills only an empty name; a locale key always overwrites it.
		/// </summary>
		private string GetOperatorDisplayName(StreamReader sReader, string szFolderName)
		{
			HTCDebug.LogReg("[GetOperatorDisplayName]+");
			string strTempLine = "";
			string szDisplayName = "";
			bool bFindTag = false;
			strTempLine = sReader.ReadLine();
			while (strTempLine != null)
			{
				int nDivide = strTempLine.IndexOf("=");
				int firstBracket = strTempLine.IndexOf("[");
				int sec = strTempLine.IndexOf("]");
				if (0 <= firstBracket && firstBracket <= sec)
				{
					if (bFindTag)
					{
						break;
					}
					string str = strTempLine.Substring(firstBracket + 1, sec - firstBracket - 1);
					if (str == szFolderName)
					{
						bFindTag = true;
					}
				}
				else if (bFindTag && 0 <= nDivide)
				{
					string ParseTag = strTempLine.Substring(0, nDivide);
					string ParseValue = strTempLine.Substring(nDivide + 1);
					switch(ParseTag)
					{
						case "displayname":
						if (szDisplayName == "")
						{
							szDisplayName = ParseValue;
						}
						break;

						default:
						if (ParseTag == m_szLocal)
						{
							szDisplayName = ParseValue;
						}
						break;
					}
				}
				strTempLine = sReader.ReadLine();
			}
			HTCDebug.LogReg("[GetOperatorDisplayName]- szDisplayName:{0}", szDisplayName);
			return szDisplayName;
		}

		/// <summary>
		/// Returns the position of the first operator whose folder contains the 5- or 6-character
		/// IMSI prefix, or 0 when none does. strIMSI needs at least six characters; Substring
		/// throws otherwise, and nothing here catches it.
		/// </summary>
		public int GetDefaultOperator(COperatorItemCollection cOperatorItemCollection, string strIMSI)
		{
			string mcc = strIMSI.Substring(0, 5);
			string mnc2 = strIMSI.Substring(0, 6);
			foreach (COperatorItem cOperatorItem in cOperatorItemCollection)
			{
				int mccIndex = cOperatorItem.FolderName.IndexOf(mcc);
				int mncIndex = cOperatorItem.FolderName.IndexOf(mnc2);
				if (mccIndex >= 0 || mncIndex >= 0)
				{
					HTCDebug.LogReg("[GetDefaultOperator]{0}", cOperatorItem.FolderName);
					return cOperatorItemCollection.IndexOf(cOperatorItem);
				}
			}
			return 0;
		}

		//File
		private StreamReader GetFileStream(string szFileName)
		{
			// Reads the whole file into memory and wraps it as UTF-8. Returns null when the file
			// text is empty, and callers treat null as a missing file.
			HTCDebug.LogReg("[GetFileStream]+ szFileName:{0}", szFileName);
			StreamReader sReader = null;
			string strFile = m_cFileAccess.GetFileString(szFileName);
			if ("" != strFile)
			{
				try
				{
					Stream objStreamString = new MemoryStream(Encoding.UTF8.GetBytes(strFile));
					sReader = new StreamReader(objStreamString);
				}
				catch (System.Exception objExc)
				{
					HTCDebug.LogReg("[GetFileStream]exc.Msg {0}", objExc.Message);
				}
			}
			else{
				HTCDebug.LogReg("[GetFileStream]strFile = \"\"");
			}
			HTCDebug.LogReg("[GetFileStream]-");
			return sReader;
		}

		/// <summary>
		/// Fills the five XML fields in a fixed order and logs at most 500 characters of each. The
		/// fourth field is read before the fifth step saves CustClear.provxml, so it holds the file
		/// saved by an earlier GetCustProvXML call.
		/// </summary>
		private void GetMultiXML(string strCID, COperatorItemCollection cOperatorItemCollection, string strDisplayName)
		{
			string szSampleText = "";
			int maxSize = 500;
			m_szXML1 = GetCIDXML(strCID);
			if(m_szXML1.Length > maxSize)
			{
				szSampleText = m_szXML1.Substring(0, maxSize);
			}
			else{
				szSampleText = m_szXML1;
			}
			HTCDebug.LogReg("[GetMultiXML]m_szXML1, len: {0}, sz: {1}", m_szXML1.Length, szSampleText);

			m_szXML2 = GetConnClearProvXML(cOperatorItemCollection, strDisplayName);
			if(m_szXML2.Length > maxSize)
			{
				szSampleText = m_szXML2.Substring(0, maxSize);
			}
			else{
				szSampleText = m_szXML2;
			}
			HTCDebug.LogReg("[GetMultiXML]m_szXML2, len: {0}, sz: {1}", m_szXML2.Length, szSampleText);
			
			m_szXML3 = GetConnProvXML(cOperatorItemCollection, strDisplayName);
			if(m_szXML3.Length > maxSize)
			{
				szSampleText = m_szXML3.Substring(0, maxSize);
			}
			else{
				szSampleText = m_szXML3;
			}
			HTCDebug.LogReg("[GetMultiXML]m_szXML3, len: {0}, sz: {1}", m_szXML3.Length, szSampleText);
			
			m_szXML4 = GetCustClearProvXML();
			if(m_szXML4.Length > maxSize)
			{
				szSampleText = m_szXML4.Substring(0, maxSize);
			}
			else{
				szSampleText = m_szXML4;
			}
			HTCDebug.LogReg("[GetMultiXML]m_szXML4, len: {0}, sz: {1}", m_szXML4.Length, szSampleText);
			
			m_szXML5 = GetCustProvXML(cOperatorItemCollection, strDisplayName);
			if(m_szXML5.Length > maxSize)
			{
				szSampleText = m_szXML5.Substring(0, maxSize);
			}
			else{
				szSampleText = m_szXML5;
			}
			HTCDebug.LogReg("[GetMultiXML]m_szXML5, len: {0}, sz: {1}", m_szXML5.Length, szSampleText);
		}
		
		/// <summary>
		/// Runs only once per root folder. The marker file is written only after non-empty XML is
		/// read, and once the marker exists the method returns "".
		/// </summary>
		public string GetCIDXML(string strCID)
		{
			string XMLString = "";
			string szCheckFile = m_szRootFolderPath + "AlreadyDoCIDProv.txt";
			if (false == m_cFileAccess.IsFileExist(szCheckFile))
			{
				string szFileName = m_szRootFolderPath + "CID_Cust_" + strCID + ".dbz";
				XMLString = m_cFileAccess.ReadZipFileAsXMLString(szFileName, "CID.provxml");
				if ("" != XMLString)
				{
					if (false == m_cFileAccess.SaveFile(szCheckFile, "AlreadyDoCIDProv"))
					{
						HTCDebug.LogReg("[GetCIDXML]SaveFile not success");
					}
				}
				return XMLString;
			}
			else{
				HTCDebug.LogReg("[GetCIDXML]File exist");
				return XMLString;
			}
		}

		/// <summary>
		/// Uses the first operator whose display name equals strDisplayName, and returns "" when
		/// there is none. GetConnProvXML reads a different entry from the same archive.
		/// </summary>
		public string GetConnClearProvXML(COperatorItemCollection cOperatorItemCollection, string strDisplayName)
		{
			foreach (COperatorItem cOperatorItem in cOperatorItemCollection)
			{
				if (cOperatorItem.DisplayName == strDisplayName)
				{
					string szFileName = m_szRootFolderPath + "MNS_Conn_" + cOperatorItem.FolderName + ".dbz";
					return m_cFileAccess.ReadZipFileAsXMLString(szFileName, "Conn_00_Clear.provxml");
				}
			}
			return "";
		}

		public string GetConnProvXML(COperatorItemCollection cOperatorItemCollection, string strDisplayName)
		{
			foreach (COperatorItem cOperatorItem in cOperatorItemCollection)
			{
				if (cOperatorItem.DisplayName == strDisplayName)
				{
					string szFileName = m_szRootFolderPath + "MNS_Conn_" + cOperatorItem.FolderName + ".dbz";
					return m_cFileAccess.ReadZipFileAsXMLString(szFileName, "Conn_00.provxml");
				}
			}
			return "";
		}

		public string GetCustClearProvXML()
		{
			return m_cFileAccess.ReadFileAsXMLString(m_szRootFolderPath + m_szCustClearProvFileName);
		}

		/// <summary>
		/// When the operator's own archive has no Cust_00.provxml, its InputMCCMNC is mapped
		/// through Cust_Mapping.db to another folder. szFileName then points at that archive, so
		/// the clear XML below comes from the same archive. The mapping call also overwrites
		/// m_szMCCMNC.
		/// </summary>
		public string GetCustProvXML(COperatorItemCollection cOperatorItemCollection, string strDisplayName)
		{
			string szProvXML = "";
			string szClearProvXML = "";
			foreach (COperatorItem cOperatorItem in cOperatorItemCollection)
			{
				if (cOperatorItem.DisplayName == strDisplayName)
				{
					string szFileName = m_szRootFolderPath + "MNS_Cust_" + cOperatorItem.FolderName + ".dbz";
					szProvXML = m_cFileAccess.ReadZipFileAsXMLString(szFileName, "Cust_00.provxml");
					if (szProvXML == "")
					{
						HTCDebug.LogReg("[GetCustProvXML]szProvXML is null, find in mapping");
						string szMapping = GetMappingString("Cust_Mapping.db", "Cust_Mapping", cOperatorItem.InputMCCMNC);
						if ("" != szMapping)
						{
							HTCDebug.LogReg("[GetCustProvXML]szMapping: {0}", szMapping);
							szFileName = m_szRootFolderPath + "MNS_Cust_" + szMapping + ".dbz";
							szProvXML = m_cFileAccess.ReadZipFileAsXMLString(szFileName, "Cust_00.provxml");
						}
						else{
							HTCDebug.LogReg("[GetCustProvXML]not got mapping");
						}
					}
					szClearProvXML = m_cFileAccess.ReadZipFileAsXMLString(szFileName, "Cust_00_Clear.provxml");
					// The saved clear XML is what a later GetCustClearProvXML call returns.
					m_cFileAccess.SaveFile(m_szRootFolderPath + m_szCustClearProvFileName, szClearProvXML);
					return szProvXML;
				}
			}
			return szProvXML;
		}

		/// <summary>
		/// GetMultiXML must run first, because the provisioning call reads the five fields it
		/// fills. Exceptions from any step are logged, and the method returns false on every path.
		/// </summary>
		public bool DoProvision(string strCID, COperatorItemCollection cOperatorItemCollection, string strDisplayName)
		{
			try{
				GetMultiXML(strCID, cOperatorItemCollection, strDisplayName);
				
				System.Guid RPIGuid = new System.Guid("d1e81fdf-f334-478f-9cfe-326a5020fab4");
				uint uRet = ComBridge.RegisterComDll("Applications\\Install\\"+ RPIGuid.ToString() +"\\Install\\DMXMLCOM.dll", new System.Guid("9B0F4E01-7172-4A75-86AC-7F27AA9DD02D"));
				HTCDebug.LogReg("[DoProvision]RegisterComDll: {0}", uRet);
				
				IProvisonXML IPXML = new CProvisonXML();
				IPXML.MultipleDMProvisionXML(	m_szXML1.Length, m_szXML1, 
												m_szXML2.Length, m_szXML2, 
												m_szXML3.Length, m_szXML3, 
												m_szXML4.Length, m_szXML4, 
												m_szXML5.Length, m_szXML5);
			}
			catch (System.Exception objExc)
			{
				HTCDebug.LogReg("[DoProvision]Msg: {0}", objExc.Message);
				HTCDebug.LogReg("[DoProvision]Exception: {0}", objExc.ToString());
			}
			return false;
		}
	}
}
