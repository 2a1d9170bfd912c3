/*
 * Holds one country entry: its country codes, display name, insertion position and operator
 * collection, all filled in by callers.
 */
using System;
using System.Collections.Generic;
using HTC.Debug.Log;

namespace U2M7720
{
    public class CCountryItem
    {
        public List<string> CountryCode;
        private string szDisplayName = "";
        private int nInsertIndex;
        public COperatorItemCollection OperatorCollection;

        public CCountryItem()
        {
            try
            {
                // Any failure here is only logged, so CountryCode can stay null;
                // OperatorCollection is never set here and is null until assigned.
                CountryCode = new List<string>();

            }
            catch (Exception e)
            {
                HTCDebug.LogReg("[CCountryItem]exc.Msg {0} ", new object[] { e.Message });
            }

        }
        public string DisplayName 
        {
            get { return szDisplayName; }
            set { szDisplayName = value; }
        }
        public int InsertIndex
        {
            get { return nInsertIndex; }
            set { nInsertIndex = value; }
        
        }
    }
}
