using System;
using System.Windows.Forms;
using System.Drawing;

namespace ListViewEmbeddedControls
{
    /// <summary>Provides specific embedded control management for nCOUNTER statistics display.
    /// </summary>
    /// <seealso cref="ListViewEx"/>
    /// <seealso cref="ListViewItem"/>
    internal class CountersListViewEx : ListViewEx
    {
        /// <summary>Overrides the standard headers creation.
        /// </summary>
        /// <param name="titles"> the array of headers titles. Must match the number
        /// of columns contained in the ListView.
        /// </param>
        public override void CreateHeaders(params string[] titles)
        {
            base.CreateHeaders(titles);
        }
		public override void CreateHeaders(string[] titles, int[] widths)
        {
            base.CreateHeaders(titles, widths);
        }
        /// <summary>Inserts a new counter into the 
        ///     <see cref="ListViewEmbeddedControls.CountersListViewEx"/>
        /// </summary>
        /// <param name="sName">The name of the counter</param>
        /// <param name="iReferenceValue">Reference value</param>
        /// <param name="sRefString">when not empty, the percentage columns start at 0</param>
        /// <remarks>
        /// <para>For each counter we have 10 columns:
        /// <list type="bullet">
        /// <item>
        /// <description> Counter name
        /// </description>
        /// </item>
        /// <item>
        /// <description> Current count
        /// </description>
        /// </item>
        /// <item>
        /// <description> PorgressBar representation of the current percentage (if reference value specified)
        /// </description>
        /// </item>
        /// <item>
        /// <description> Current percentage
        /// </description></item>
        /// <item>
        /// <description> Short History count
        /// </description>
        /// </item>
        /// <item>
        /// <description> PorgressBar representation of the short history percentage (if reference value specified)
        /// </description>
        /// </item>
        /// <item>
        /// <description> Short History percentage
        /// </description>
        /// </item>
        /// <item>
        /// <description> Long History count
        /// </description>
        /// </item>
        /// <item>
        /// <description> PorgressBar representation of the long history percentage (if reference value specified)
        /// </description>
        /// </item>
        /// <item>
        /// <description> Long History percentage
        /// </description>
        /// </item>
        /// </list>
        /// </para>
        /// </remarks>
        public void InsertCounter(string sName, int iReferenceValue, string sRefString)
        {
            // Names are unique: a second insert with an existing name is ignored, so the row index
            // of a counter never changes once it is added.
            for(int i = 0; i < Items.Count; i++)
            {
                if(Items[i].Text.CompareTo(sName) == 0) return;
            }
            // Ten cells per row: name, then count, bar placeholder "-" and percentage for the
            // live, short and long columns. The percentage cells start at "0" only when sRefString
            // is not empty.
            string[] strArr = {sName, "0", "-", (sRefString.Length > 0) ? "0" : String.Empty, 
				"0", "-", (sRefString.Length > 0) ? "0" : String.Empty, 
				"0", "-", (sRefString.Length > 0) ? "0" : String.Empty};

            Items.Add(new ListViewItem(strArr));
			// Must be false so that per-cell colours set later on sub-items take effect instead of
			// the row style.
			Items[Items.Count-1].UseItemStyleForSubItems = false;

            // insert progress bars if reference values specified...
            if(iReferenceValue >= 0)
            {
                ProgressBar pb = new ProgressBar();
                pb.Minimum = 0;
                pb.Maximum = 100;
                // The bars sit in columns 2, 5 and 8, the "-" placeholders, right before each
                // percentage column.
                AddEmbeddedControl(pb, 2, Items.Count-1);

                pb = new ProgressBar();
                pb.Minimum = 0;
                pb.Maximum = 100;
                AddEmbeddedControl(pb, 5, Items.Count-1);
                
                pb = new ProgressBar();
                pb.Minimum = 0;
                pb.Maximum = 100;
                AddEmbeddedControl(pb, 8, Items.Count-1);

            }
        }
        /// <summary>Updates the specific Counter's PorgressBar with new value
        /// </summary>
        /// <param name="ColumnIdx">Index of the column where the PorgressBar is embedded (2,5,8)</param>
        /// <param name="RowIdx">Row index where the counter is located</param>
        /// <param name="iVal">The new value which must be represented in percent</param>
        /// <param name="iRefVal">The reference value</param>
        /// <returns>the newly calculated value (percent)</returns>
        private float SetCounterProgressBar(int ColumnIdx, int RowIdx, Int32 iVal, Int32 iRefVal)
        {
            // check if exists progrees bar inserted in this row
            float fProgBarPos = 0;
            // Returns null when no bar was embedded in this cell, for rows inserted with a
            // negative reference.
            ProgressBar pb = (ProgressBar)GetEmbeddedControl(ColumnIdx, RowIdx);
        
            if(pb != null)
            {
                // calculate the new percentage
                if(iRefVal < iVal)
                {
                    // This value is overwritten by one of the branches below; the clamp in the
                    // else branch is what caps the bar at 100.
                    fProgBarPos = 100.0F; pb.Value = (int)fProgBarPos;
                }
                // A zero or negative reference, or a negative value, shows 0 and avoids a division
                // by zero.
                if(iRefVal <= 0 || iVal < 0)
                {
                    fProgBarPos = 0.0F; pb.Value = (int)fProgBarPos;
                }
                else
                {
                    // The returned percentage is not clamped and may exceed 100, e.g. 150 of 100
                    // gives 150.00 in the text while the bar stays at 100.
                    fProgBarPos = (100.0F * iVal) / iRefVal;
                    pb.Value = (int)Math.Min(fProgBarPos, 100.0F);
                }
            }
            return fProgBarPos;
        }
        /// <summary>Updates the specif Counter's values on all corresponding colums
        /// </summary>
        /// <remarks>Will automatically calculate the percentages (when there it is
        /// any reference to calculate upon) of the current value of the counter,
        /// short history and long history.</remarks>
        /// <param name="idx"> The row index of the corresponding counter that should be updated</param>
        /// <param name="iCurrVal"> Current dilled-in counter value
        /// </param>
        /// <param name="iRefCountVal"> Current reference value for the live count
        /// </param>
        /// <param name="iShortLastVal"> Short history's last distance in time value (for current counter)
        /// </param>
        /// <param name="iShortHistDelta"> Short history's difference between the 2 values (last &amp; new)
        /// </param>
        /// <param name="iRefShortHistDelta">Short history's reference value
        /// </param>
        /// <param name="iLongLastVal"> Long history's last distance in time value (for current counter)
        /// </param>
        /// <param name="iLongHistoDelta"> Long history difference value between the 2 dilled-in values
        /// </param>
        /// <param name="iRefLongHistoDelta"> Long history's refference value
        /// </param>
        public void UpdateCounter(int idx, int iCurrVal, int iRefCountVal, 
                int iShortLastVal, int iShortHistDelta, int iRefShortHistDelta,
                int iLongLastVal, int iLongHistoDelta, int iRefLongHistoDelta)
        {
            // Row indexes follow insertion order from InsertCounter.
            if(idx < 0 || idx >= Items.Count)
            {
                throw new Exception(String.Format("CountersListViewEx indexing out of range error: attempted {0} on a total of {1}", idx, Items.Count));
            }
            Items[idx].SubItems[1].Text = iCurrVal.ToString();
            Items[idx].SubItems[4].Text = iShortHistDelta.ToString();
            Items[idx].SubItems[7].Text = iLongHistoDelta.ToString();

            // Percentages are shown only when the live reference is non-negative; the short and
            // long references are tested only inside SetCounterProgressBar.
            if(iRefCountVal >= 0)
            {
                float fProg = SetCounterProgressBar(2, idx, iCurrVal, iRefCountVal);
                // "F" uses the current culture's default decimal places, e.g. 42.50.
                Items[idx].SubItems[3].Text = fProg.ToString("F");
    
                fProg = SetCounterProgressBar(5, idx, iShortHistDelta, iRefShortHistDelta);
                Items[idx].SubItems[6].Text = fProg.ToString("F");

                fProg = SetCounterProgressBar(8, idx, iLongHistoDelta, iRefLongHistoDelta);
                Items[idx].SubItems[9].Text = fProg.ToString("F");
            }
        }
    
    }

    /// <summary>Provides specific embedded control management for gauges display.
    /// </summary>
    /// <seealso cref="ListViewEx"/>
    internal class GaugesListViewEx : ListViewEx
    {
        /// <summary>Range and thresholds of a gauge, kept in the item's Tag.
        /// </summary>
        private class TGaugeProperties
        {
            public float m_Min;
            public float m_Max;
            public float m_LowerAlmTh;
            public float m_UpperAlmTh;
            public float m_LowerWarnTh;
            public float m_UpperWarnTh;
        }

        /// <summary>Inserts a new gauge into the 
        ///     <see cref="ListViewEmbeddedControls.GaugesListViewEx"/>
        /// </summary>
        /// <param name="sName">The name of the gauge</param>
        /// <param name="fMin">Lower limit of the gauge range</param>
        /// <param name="fMax">Upper limit of the gauge range</param>
        /// <param name="fLoAlarmTh">Lower alarm threshold</param>
        /// <param name="fHiAlarmTh">Upper alarm threshold</param>
        /// <param name="fLoWarnTh">Lower warning threshold</param>
        /// <param name="fHiWarnTh">Upper warning threshold</param>
        public void InsertGauge(string sName, float fMin, float fMax, float fLoAlarmTh, float fHiAlarmTh, float fLoWarnTh, float fHiWarnTh)
        {
            TGaugeProperties gp = new TGaugeProperties();

            // Duplicate names are ignored, so the first thresholds given for a name stay in force.
            for(int i = 0; i < Items.Count; i++)
            {
                if(Items[i].Text.CompareTo(sName) == 0) return;
            }
            // Column 1 holds the bar, column 2 the current value, then min/max pairs at 3-4, 5-6
            // and 7-8.
            string[] strArr = {sName, null, "", "", "", "", "", "", "", null};

            Items.Add(new ListViewItem(strArr));

            gp.m_Min = fMin;
            gp.m_Max = fMax;
            gp.m_LowerAlmTh = fLoAlarmTh;
            gp.m_UpperAlmTh = fHiAlarmTh;
            gp.m_LowerWarnTh = fLoWarnTh;
            gp.m_UpperWarnTh = fHiWarnTh;
            // UpdateGauge casts the Tag back to TGaugeProperties, so every row must be added
            // through this method.
            Items[Items.Count-1].Tag = gp;
			// Needed so the alarm and warning colours set on single cells are shown.
			Items[Items.Count-1].UseItemStyleForSubItems = false;

            ProgressBar pb = new ProgressBar();
            pb.Minimum = 0;
            pb.Maximum = 100;
            AddEmbeddedControl(pb, 1, Items.Count-1);
        }
        /// <summary>Updates the specific Gauge's PorgressBar with new value
        /// </summary>
        /// <param name="ColumnIdx">Index of the column where the PorgressBar is embedded</param>
        /// <param name="RowIdx">Row index where the gauge is located</param>
        /// <param name="fVal">The new value</param>
        /// <param name="gp">The gauge range and thresholds</param>
        private void SetGaugeProgressBar(int ColumnIdx, int RowIdx, float fVal, TGaugeProperties gp)
        {
            ProgressBar pb = (ProgressBar)GetEmbeddedControl(ColumnIdx, RowIdx);

            if(pb != null)
            {
                // Out-of-range values are clamped before the division, so the bar never receives a
                // value outside 0..100.
                if(fVal < gp.m_Min)
                {
                    pb.Value = 0;
                    return;
                }
                if(fVal > gp.m_Max)
                {
                    pb.Value = 100;
                    return;
                }
                // Linear scale of the range, e.g. min 10, max 30, value 25 gives 75. A range with
                // m_Max equal to m_Min divides by zero here.
                pb.Value = (int)(100.0F * ((fVal - gp.m_Min) / (gp.m_Max - gp.m_Min)));
            }
        }
        /// <summary>Writes a gauge value, colored by the alarm and warning thresholds
        /// </summary>
        private void SetGaugeEntryVal(ListViewItem.ListViewSubItem SubIt, float fVal, TGaugeProperties gp)
        {
            // Alarm limits are tested before warning limits, so a value beyond both shows red.
            if(fVal > gp.m_UpperAlmTh || fVal < gp.m_LowerAlmTh)
            {
                SubIt.ForeColor = Color.Red;
            }
            else if(fVal > gp.m_UpperWarnTh || fVal < gp.m_LowerWarnTh)
            {
                SubIt.ForeColor = Color.YellowGreen;
            }
            else
            {
                SubIt.ForeColor = Color.Black;
            }
            SubIt.Text = fVal.ToString("F2");
        }
        /// <summary>Writes a min/max pair, or "-" when no values were collected (min is float.MaxValue)
        /// </summary>
        private void SetGaugeRange(int idx, int MinColumnIdx, float fMin, float fMax, TGaugeProperties gp)
        {
            // float.MaxValue as the minimum marks an empty interval; both cells then show "-" in
            // black.
            if(fMin == float.MaxValue)
            {
                Items[idx].SubItems[MinColumnIdx].ForeColor = Items[idx].SubItems[MinColumnIdx+1].ForeColor = Color.Black;
                Items[idx].SubItems[MinColumnIdx].Text = Items[idx].SubItems[MinColumnIdx+1].Text = "-";
            }
            else
            {
                SetGaugeEntryVal(Items[idx].SubItems[MinColumnIdx], fMin, gp);
                SetGaugeEntryVal(Items[idx].SubItems[MinColumnIdx+1], fMax, gp);
            }
        }
        /// <summary>Updates the specific Gauge's values on all corresponding colums
        /// </summary>
        /// <param name="idx"> The row index of the corresponding gauge that should be updated</param>
        /// <param name="fCurrVal"> Current value</param>
        /// <param name="fCurrMin"> Current minimum</param>
        /// <param name="fCurrMax"> Current maximum</param>
        /// <param name="fShortHistMin"> Short history's minimum</param>
        /// <param name="fShortHistMax"> Short history's maximum</param>
        /// <param name="fLongHistMin"> Long history's minimum</param>
        /// <param name="fLongHistMax"> Long history's maximum</param>
        public void UpdateGauge(int idx, float fCurrVal, float fCurrMin, float fCurrMax,
                float fShortHistMin, float fShortHistMax, float fLongHistMin, float fLongHistMax)
        {
            if(idx < 0 || idx >= Items.Count)
            {
                throw new Exception(String.Format("CountersListViewEx indexing out of range error: attempted {0} on a total of {1}", idx, Items.Count));
            }
            // Rows not created by InsertGauge have no TGaugeProperties here.
            TGaugeProperties gp = (TGaugeProperties)Items[idx].Tag;

            SetGaugeProgressBar(1, idx, fCurrVal, gp);
            SetGaugeEntryVal(Items[idx].SubItems[2], fCurrVal, gp);

            // Columns 3, 5 and 7 are the minimum of each pair; the maximum goes in the next
            // column.
            SetGaugeRange(idx, 3, fCurrMin, fCurrMax, gp);
            SetGaugeRange(idx, 5, fShortHistMin, fShortHistMax, gp);
            SetGaugeRange(idx, 7, fLongHistMin, fLongHistMax, gp);
        }
    }

}
