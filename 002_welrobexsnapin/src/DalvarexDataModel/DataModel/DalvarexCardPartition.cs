/*
 * Holds one partition of a card with the values read for it, fixed when it is constructed. The two
 * description properties start as null and are filled in later by
 * DalvarexCard.determinePartitionErrors.
 */
namespace fenbeTor.DataModel
{
    /// <summary>A partition (drive) of a card, as DataFromCard read it.</summary>
    public class DalvarexCardPartition
    {
        public DalvarexCardPartition(string cardName, int partitionNumber, string health, double remainingLife, string rawCapacity,
            string usableCapacity, string mode, string state, string raid, string totalBytesWritten, string totalBytesRead, double reserveLeft)
        {
            // The name is the card name followed directly by the number, so card "X" with
            // partition 1 gives "X1".
            PartitionName = cardName + partitionNumber;
            Health = health;
            LifeRemainingDbl = remainingLife;
            UsableCapacityUnitsStr = usableCapacity;
            Mode = mode;
            PartitionState = state;
            TotalBytesWrittenStr = totalBytesWritten;
            TotalBytesReadStr = totalBytesRead;
            ReserveLeftDbl = reserveLeft;
        }

        public string PartitionName { get; private set; }
        public string Health { get; private set; }
        public double LifeRemainingDbl { get; private set; }
        public double ReserveLeftDbl { get; private set; }
        public string UsableCapacityUnitsStr { get; private set; }
        public string Mode { get; private set; }
        public string PartitionState { get; private set; }
        public string TotalBytesReadStr { get; private set; }
        public string TotalBytesWrittenStr { get; private set; }
        /// <summary>
        /// Only code in the same assembly can write these descriptions, and they stay null until
        /// determinePartitionErrors has run for the partition's card.
        /// </summary>
        public string PartitionStatusDescription { get; internal set; }
        public string PartitionStateDescription { get; internal set; }
    }
}
