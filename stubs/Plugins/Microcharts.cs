// Stands in for Microcharts and Microcharts.Forms: charts are plain objects that keep their entries.
using System.Collections.Generic;
using SkiaSharp;

namespace Microcharts
{
    public class Entry
    {
        public Entry(float value) => Value = value;

        public float Value { get; }
        public string Label { get; set; }
        public string ValueLabel { get; set; }
        public SKColor Color { get; set; }
    }

    public enum PointMode { Square }

    public abstract class Chart
    {
        public IEnumerable<Entry> Entries { get; set; }
        public float LabelTextSize { get; set; }
    }

    public class BarChart : Chart
    {
        public PointMode PointMode { get; set; }
        public float PointSize { get; set; }
    }

    public class DonutChart : Chart
    {
    }
}

namespace Microcharts.Forms
{
    /// <summary>
    /// Holds the chart but draws nothing, unlike Microcharts.Forms, which renders it.
    /// </summary>
    public class ChartView : Xamarin.Forms.View
    {
        public Chart Chart { get; set; }
    }
}
