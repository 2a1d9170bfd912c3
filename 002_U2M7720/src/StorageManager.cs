/*
 * Keeps a few string settings in the application's isolated storage so they outlive deactivation
 * or a restart. Each eSettingType value maps to one fixed key. WriteToSettings stores under that
 * key and saves at once, ReadFromSettings returns the stored text or an empty string, and
 * ClearStorage drops most keys. All methods share one static settings object.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.IO.IsolatedStorage;


namespace U2M7720
{
    public class StorageManager
    {
        /// <summary>
        /// NONE has no key of its own in the read path, so reading it returns an empty string.
        /// </summary>
        public enum eSettingType { NONE, COUNTRY, OPERATOR, OPERATORTYPE, IMSI, PROVISIONOPERATOR, MCCMNC, FIRSTPAGESELECTEDOPERATOR }

        //Write to setting
        private const string strCountry = "SelectedCountry";
        /// <summary>
        /// These strings are the stored keys; changing one leaves values saved under the old text
        /// out of reach of the methods below.
        /// </summary>
        private const string strOperator = "SelectedOperator";
        private const string strOperatorType = "OpeatorType";
        private const string strIMSI = "IMSI";
        private const string strProvisionOperator = "ProvisionOperator";
        private const string strMCCMNC = "MCCMNC";
        private const string strFirstPageSelectedOperator = "FirstPageSelectedOperator";
        private static IsolatedStorageSettings m_ISS = IsolatedStorageSettings.ApplicationSettings;

        /// <summary>
        /// Removes the country, operator, operator type, IMSI and first-page operator keys and
        /// saves once; MCCMNC and ProvisionOperator are kept. App.Application_Closing calls this
        /// and then writes the first-page operator and MCCMNC back, so of the five removed keys
        /// only the first-page operator survives a close.
        /// </summary>
        public static void ClearStorage()
        {
            if (m_ISS.Contains(strCountry))
            {
                m_ISS.Remove(strCountry);
            }
            if (m_ISS.Contains(strOperator))
            {
                m_ISS.Remove(strOperator);
            }
            if (m_ISS.Contains(strOperatorType))
            {
                m_ISS.Remove(strOperatorType);
            }
            if (m_ISS.Contains(strIMSI))
            {
                m_ISS.Remove(strIMSI);
            }
            if (m_ISS.Contains(strFirstPageSelectedOperator))
            {
                m_ISS.Remove(strFirstPageSelectedOperator);
            }

            m_ISS.Save();
        }
        public static string ReadFromSettings(eSettingType eSettings)
        {
            string strOutput = "";
            // An empty store returns the initial empty string without looking up any key.
            if (m_ISS.Count != 0)
            {
                if (eSettings == eSettingType.COUNTRY)
                {
                    // A missing key makes TryGetValue set strOutput to null, so it is reset to
                    // empty; callers in App test against String.Empty and would never reload a
                    // field that had been set to null.
                    if (m_ISS.TryGetValue(strCountry, out strOutput) == false)
                    {
                        strOutput = string.Empty;
                    }
                    return strOutput;
                }
                else if (eSettings == eSettingType.OPERATOR)
                {
                    if (m_ISS.TryGetValue(strOperator, out strOutput) == false)
                    {
                        strOutput = string.Empty;
                    }
                    return strOutput;
                }
                else if (eSettings == eSettingType.OPERATORTYPE)
                {
                    if (m_ISS.TryGetValue(strOperatorType, out strOutput) == false)
                    {
                        strOutput = string.Empty;
                    }
                    return strOutput;
                }
                else if (eSettings == eSettingType.IMSI)
                {
                    if (m_ISS.TryGetValue(strIMSI, out strOutput) == false)
                    {
                        strOutput = string.Empty;
                    }
                    return strOutput;
                }
                else if (eSettings == eSettingType.PROVISIONOPERATOR)
                {
                    if (m_ISS.TryGetValue(strProvisionOperator, out strOutput) == false)
                    {
                        strOutput = string.Empty;
                    }
                    return strOutput;
                }
                else if (eSettings == eSettingType.MCCMNC)
                {
                    if (m_ISS.TryGetValue(strMCCMNC, out strOutput) == false)
                    {
                        strOutput = string.Empty;
                    }
                    return strOutput;
                }
				else if (eSettings == eSettingType.FIRSTPAGESELECTEDOPERATOR)
				{
					// This branch has no return of its own and falls through to the final return,
					// which gives the same value.
					if (m_ISS.TryGetValue(strFirstPageSelectedOperator, out strOutput) == false)
                    {
                        strOutput = string.Empty;
                    }					
				}
            }
            return strOutput;
        }
        public static void WriteToSettings(eSettingType eSettings, string strInput)
        {
            string strKey = "";

            if (eSettings == eSettingType.COUNTRY)
            {
                strKey = strCountry;
            }
            else if (eSettings == eSettingType.OPERATOR)
            {
                strKey = strOperator;
            }
            else if (eSettings == eSettingType.OPERATORTYPE)
            {
                strKey = strOperatorType;
            }
            else if (eSettings == eSettingType.IMSI)
            {
                strKey = strIMSI;
            }
            else if (eSettings == eSettingType.PROVISIONOPERATOR)
            {
                strKey = strProvisionOperator;
            }
            else if (eSettings == eSettingType.MCCMNC)
            {
                strKey = strMCCMNC;
            }
            else if (eSettings == eSettingType.FIRSTPAGESELECTEDOPERATOR)
            {
                strKey = strFirstPageSelectedOperator;
            }

            // Add throws on a key already present, so an existing key is overwritten through the
            // indexer instead.
            if (m_ISS.Contains(strKey))
            {
                m_ISS[strKey] = strInput;
            }
            else
            {
                m_ISS.Add(strKey, strInput);
            }

            // Saving after every write persists each value at once; App's Deactivated handler
            // therefore saves six times for its six writes.
            m_ISS.Save();
        }
    }
}
