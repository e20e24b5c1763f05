namespace fenbeTor
{
    /// <summary>
    /// Class holds the mapping between the logical daltevik0- daltevikN device, the physical Windows drive that this device
    /// is mapped to and the performance monitor instance.
    /// </summary>
    public class CardPerfMonMapping
    {
        private string dalvarexDrive;
        public string DalvarexDrive
        {
            get { return dalvarexDrive; }
            set { dalvarexDrive = value; }
        }

        private string windowsDisk;
        public string WindowsDisk
        {
            get { return windowsDisk; }
            set { windowsDisk = value; }
        }

        private string perfMonInstance;
        public string PerfMonInstance
        {
            get { return perfMonInstance; }
            set { perfMonInstance = value; }
        }

        /// <summary>
        /// Leaves all three strings null until they are set through the properties.
        /// </summary>
        public CardPerfMonMapping()
        {
        }

        /// <summary>
        /// Fills all three values of one mapping at once. No value is checked, so null or empty
        /// strings are stored as given.
        /// </summary>
        public CardPerfMonMapping(string dalvarexDrive, string windowsDisk, string perfMonInstance)
        {
            DalvarexDrive = dalvarexDrive;
            WindowsDisk = windowsDisk;
            PerfMonInstance = perfMonInstance;
        }
    }
}
