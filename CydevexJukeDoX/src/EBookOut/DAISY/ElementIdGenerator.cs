namespace Cydevex.JukeDoX.EBookOut.DAISY
{
    /// <summary>
    /// Element ids made of the prefix and a running number from 1, for example "navi-1".
    /// </summary>
    internal class ElementIdGenerator
    {
        private readonly string prefix;
        private int index;

        public ElementIdGenerator(string prefix)
        {
            this.prefix = prefix;
        }

        public string GetElementId()
        {
            index++;
            return prefix + index;
        }
    }
}
