using System;

namespace fenbeTor.DataModel
{
    /// <summary>The system that holds the cards: its name and versions, and what the cards add up to.</summary>
    public class DalvarexSystem
    {
        public enum SystemStatusEnum
        {
            GOOD,
            WARNING,
            CRITICAL,
            OFFLINE,
            UNKNOWN
        }

        public string Name { get; set; }
        public string SWVersion { get; set; }
        public string FWVersion { get; set; }
        public string TimeStampOfFetchedData { get; set; }
        public int NumberOfEnabledCards { get; set; }
        public int Temperature { get; set; }
        public string CardWithWorstTemperature { get; set; }
        public double RemainingLifeDbl { get; set; }
        public int RemainingLifeInt { get; set; }
        public string CardWithWorstLife { get; set; }
        public string CardWithWorstStatus { get; set; }
        public SystemStatusEnum SystemStatus { get; private set; }

        /// <summary>The system's status from its worst card's status text (Good, Warning, ...).</summary>
        public void setSystemStatusEnumFromString(string status)
        {
            SystemStatus = SystemStatusEnum.UNKNOWN;
            foreach (SystemStatusEnum value in Enum.GetValues(typeof(SystemStatusEnum)))
                if (status.IndexOf(value.ToString(), StringComparison.OrdinalIgnoreCase) >= 0)
                    SystemStatus = value;
        }
    }
}
