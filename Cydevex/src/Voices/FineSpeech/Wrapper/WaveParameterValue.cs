namespace Cydevex.Voices.FineSpeech.Wrapper
{
    /// <summary>
    /// A wave parameter as the engine reports it: its range and its current value.
    /// </summary>
    public class WaveParameterValue
    {
        public WaveParameterValue(double min, double max, double value)
        {
            Min = min;
            Max = max;
            Value = value;
        }

        public double Min { get; }
        public double Max { get; }
        public double Value { get; }
    }
}
