// Stand-in for the ASP.NET Chart control (System.Web.DataVisualization), which is not part of Mono.
// Only the members the KH and WX statistics pages use; it renders each series' points as a plain HTML table.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Web.UI.DataVisualization.Charting
{
    public class Chart : WebControl
    {
        private readonly SeriesCollection series = new SeriesCollection();
        private readonly ChartAreaCollection chartAreas = new ChartAreaCollection();

        public SeriesCollection Series { get { return series; } }

        public ChartAreaCollection ChartAreas { get { return chartAreas; } }

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (Series s in series)
            {
                double total = 0;
                foreach (DataPoint p in s.Points)
                {
                    total += p.YValue;
                }
                writer.Write("<table class=\"chart\"><caption>" + HttpUtility.HtmlEncode(s.Name) + "</caption>");
                foreach (DataPoint p in s.Points)
                {
                    string percent = total == 0 ? "0%" : (p.YValue / total).ToString("P1", CultureInfo.InvariantCulture);
                    writer.Write("<tr><td>" + HttpUtility.HtmlEncode(p.XValue) + "</td><td>" +
                        p.YValue.ToString(CultureInfo.InvariantCulture) + "</td><td>" + percent + "</td></tr>");
                }
                writer.Write("</table>");
            }
        }
    }

    public class Series
    {
        private readonly DataPointCollection points = new DataPointCollection();

        public Series() { }

        public Series(string name) { Name = name; }

        public string Name { get; set; }

        public string Label { get; set; }

        public DataPointCollection Points { get { return points; } }
    }

    public class DataPoint
    {
        public string XValue { get; set; }

        public double YValue { get; set; }
    }

    public class DataPointCollection : List<DataPoint>
    {
        public void DataBindXY(IEnumerable xValue, params IEnumerable[] yValues)
        {
            Clear();
            List<object> xs = new List<object>();
            foreach (object x in xValue)
            {
                xs.Add(x);
            }
            int i = 0;
            foreach (object y in yValues[0])
            {
                Add(new DataPoint
                {
                    XValue = i < xs.Count ? Convert.ToString(xs[i], CultureInfo.InvariantCulture) : string.Empty,
                    YValue = Convert.ToDouble(y, CultureInfo.InvariantCulture)
                });
                i++;
            }
        }
    }

    public class SeriesCollection : List<Series>
    {
        /// <summary>The series of that name; the chart's markup declares none, so a name asked for is added.</summary>
        public Series this[string name]
        {
            get
            {
                Series s = Find(x => x.Name == name);
                if (s == null)
                {
                    s = new Series(name);
                    Add(s);
                }
                return s;
            }
        }

        public new Series this[int index]
        {
            get
            {
                while (Count <= index)
                {
                    Add(new Series("Series" + (Count + 1).ToString(CultureInfo.InvariantCulture)));
                }
                return base[index];
            }
        }
    }

    public class ChartArea
    {
        public ChartArea(string name) { Name = name; Area3DStyle = new ChartArea3DStyle(); }

        public string Name { get; set; }

        public ChartArea3DStyle Area3DStyle { get; private set; }
    }

    public class ChartArea3DStyle
    {
        public bool Enable3D { get; set; }
    }

    public class ChartAreaCollection : List<ChartArea>
    {
        public ChartArea this[string name]
        {
            get
            {
                ChartArea a = Find(x => x.Name == name);
                if (a == null)
                {
                    a = new ChartArea(name);
                    Add(a);
                }
                return a;
            }
        }
    }
}
