/*
 * Keeps a list of operator entries, each built by AddItem from a folder name, display name, index
 * and MCCMNC input. SortOperatorCollection first orders the list by display name so that equal
 * names are adjacent. It then keeps only the last entry of each run of equal names and reorders
 * the remaining entries by folder name. Failures while adding or combining are logged and
 * swallowed, not thrown.
 */
using System;
using System.Collections.Generic;

//for collection
using System.Collections;
using System.Collections.ObjectModel;

using System.IO.IsolatedStorage;


namespace U2M7720
{
    /// <summary>
    /// COperatorItemCollection object is a list of COperatorItem objects.
    /// </summary>
    public class COperatorItemCollection : List<COperatorItem>
    {
        #region AddItem
        /// <summary>
        /// add a new COperatorItem with given input
        /// </summary>
        public void AddItem( string szFolderName, string szDisplayName, int nIndex, string szInputMCCMNC)
        {
            // Any exception while building or adding the item is logged and swallowed, so the
            // caller gets no signal and the item is not in the list.
            try
            {
                COperatorItem NewItem = new COperatorItem()
                {
                    FolderName = szFolderName,
                    DisplayName = szDisplayName,
                    Index = nIndex,
                    InputMCCMNC = szInputMCCMNC,
                };

                //add item to my collection
                this.Add( NewItem );
            }
            catch ( Exception ex )
            {
                HTCDebug.LogReg("[AddItem]exc.Msg {0}", ex.Message);
            }
        }
        #endregion

        #region Sort
        /// <summary>
        /// Remove same Item then remain (0) operator
        /// </summary>
        private void CombineSameOperatorItem()
        {
            try
            {
                Collection<int> _removeIndex = new Collection<int>();
                foreach (COperatorItem item in this)
                {
                    int i = this.IndexOf(item);
                    // Relies on the list already being sorted by display name. For each entry
                    // whose name matches the one before it, the earlier index is recorded, so each
                    // run keeps only its last entry. Example: names A, B, B, B record indices 1
                    // and 2, which leaves A and the third B.
                    if (0 < i && this[i].DisplayName == this[i - 1].DisplayName)
                    {
                        _removeIndex.Add(i - 1);
                    }
                }

                // Removing from the highest recorded index downward keeps the lower recorded
                // indices pointing at the same entries.
                for (int i = _removeIndex.Count - 1; 0 <= i; i--)
                {
                    this.Remove(this[_removeIndex[i]]);
                }
            }
            catch (Exception ex)
            {
                HTCDebug.LogReg("[CombineSameOperatorItem]exc.Msg {0}", ex.Message);
            }
        }

        /// <summary>
        /// Comparer Item by Displayname
        /// </summary>
        private int ComparerItemByDisplayname(COperatorItem A, COperatorItem B)
        {
            // Null names sort before any non-null name, and two nulls compare equal; non-null
            // names use string.Compare with the current culture.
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
                {
                    return string.Compare(A.DisplayName, B.DisplayName);
                }
            }
        }

        /// <summary>
        /// Comparer Item by MCCMNC
        /// </summary>
        public int ComparerItemByMCCMNC(COperatorItem A, COperatorItem B)
        {
            // Uses the same null ordering as the display-name comparer, but keys on FolderName.
            if (A.FolderName == null)
            {
                if (B.FolderName == null)
                    return 0;
                else
                    return -1;
            }
            else
            {
                if (B.FolderName == null)
                    return 1;
                else
                {
                    return string.Compare(A.FolderName, B.FolderName);
                }
            }
        }

        /// <summary>
        /// Sorts the operator collection
        /// </summary>
        public void SortOperatorCollection()
        {
            //Sort by name
            Sort(ComparerItemByDisplayname);
            // Combining must run between the two sorts because it depends on display-name order.
            // List.Sort is not stable, so entries with equal folder names may end up in any order.
            CombineSameOperatorItem();
            Sort(ComparerItemByMCCMNC);
        }
        #endregion
    }
}
