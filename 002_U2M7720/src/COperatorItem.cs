/*
 * Plain data holder for one operator entry: display name, InputMCCMNC string, folder name and
 * index, with the strings starting empty rather than null.
 */
using System;

namespace U2M7720
{
    public class COperatorItem
    {
        private string szDisplayName = "";
        private string szInputMCCMNC = "";
        private string szFolderName = "";
        /// <summary>
        /// Index stays 0 until a caller sets it.
        /// </summary>
        private int nIndex;

        public string DisplayName
        {
            get { return szDisplayName; }
            set { szDisplayName = value; }
        }
        public string FolderName
        {
            get{ return szFolderName; }
            set { szFolderName = value; }
        }
        public int Index
        {
            get{ return nIndex; }
            set{ nIndex = value; }
        }

        public string InputMCCMNC
        {
            get { return szInputMCCMNC; }
            set { szInputMCCMNC = value; }
        }
        
    }
    
}
