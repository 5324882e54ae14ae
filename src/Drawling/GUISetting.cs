/*
 * Applies the app's dark color scheme to WinForms controls. MenuSetting recolors a menu strip and
 * every nested drop-down. ChartSetting rebuilds a chart's area and four series, and colors the
 * matching labels from one shared color table.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace MPlayer_FormVer.Drawling
{
    /// <summary>画面の配色設定</summary>
    public class GUISetting
    {
        /// <summary>アプリの暗い灰色</summary>
        public static readonly Color Dark = Color.FromArgb(66, 66, 66);
        public MenuSetting Menu = new MenuSetting();
        public ChartSetting Chart = new ChartSetting();
    }

    public class MenuSetting
    {
        /// <summary>メニューと全項目 (ドロップダウンも) を暗い色にする</summary>
        public void SetMenu(MenuStrip menuStrip)
        {
            menuStrip.BackColor = GUISetting.Dark;
            menuStrip.ForeColor = Color.White;
            SetItems(menuStrip.Items);
        }

        void SetItems(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                item.BackColor = GUISetting.Dark;
                item.ForeColor = Color.White;
                // Only drop-down items have children, so other items are recolored but not
                // descended into. The recursion reaches every nesting depth.
                if (!(item is ToolStripDropDownItem dropDown)) continue;
                dropDown.DropDown.BackColor = GUISetting.Dark;
                dropDown.DropDown.ForeColor = Color.White;
                SetItems(dropDown.DropDownItems);
            }
        }
    }

    public class ChartSetting
    {
        /// <summary>GX, GY, GZ, 速度の線の色</summary>
        public static readonly Color[] Colors = { Color.OrangeRed, Color.Lime, Color.DeepSkyBlue, Color.Yellow };

        /// <summary>names: Y, Y2 軸の題名。labels: GX, GY, GZ, 速度の情報と X, Y, Z の凡例。line: カーソル線</summary>
        public void SetChart(ref Chart chart, List<string> names, List<Label> labels, Control line)
        {
            var area = new ChartArea();
            area.BackColor = area.BackSecondaryColor = chart.BackColor = GUISetting.Dark;
            // names needs at least two entries: the first titles the left axis and the second
            // titles the right axis.
            area.AxisY.Title = names[0];
            area.AxisY2.Title = names[1];
            chart.ChartAreas.Clear();
            chart.ChartAreas.Add(area);
            chart.ForeColor = Color.White;
            chart.Series.Clear();
            for (int i = 0; i < 4; i++)
                chart.Series.Add(new Series { Color = Colors[i], YAxisType = (AxisType)(i / 3) });
            for (int i = 0; i < labels.Count && i < 7; i++)
                labels[i].ForeColor = Colors[i % 4];
            // The check stops a repeated call from adding the cursor line twice, and BringToFront
            // keeps the line drawn above the chart.
            if (!chart.Controls.Contains(line)) chart.Controls.Add(line);
            line.BringToFront();
        }
    }
}
