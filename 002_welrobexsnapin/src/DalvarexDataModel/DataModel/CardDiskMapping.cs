/*
 * Plain data holders that pair cards with Windows disks, drives and storage pools, and record a
 * card's PCI address. Only CardPCILocation derives values: its constructor turns a card gateway ID
 * into CardName through Common.cardNameFromGW and builds a bus:device.function string. Every other
 * member just stores what it is given.
 */
namespace fenbeTor.DataModel
{
    internal class StoragePoolData
    {
        private string windowsDisk;
        /// <summary>
        /// The constructor always assigns this field, so a null pool argument replaces the empty
        /// default.
        /// </summary>
        private string storagePool = string.Empty;

        public StoragePoolData(string disk, string pool)
        {
            this.WindowsDisk = disk;
            this.StoragePool = pool;
        }

        public string WindowsDisk
        {
            get { return windowsDisk; }
            set { windowsDisk = value; }
        }

        public string StoragePool
        {
            get { return storagePool; }
            set { storagePool = value; }
        }
    }

    public class CardDiskMapping
    {
        private string cardName;
        private string dalvarexDrive;
        private string windowsDisk;
        private string diskPathName;
        private string logicalDrive;
        private string storagePool;

        /// <summary>
        /// Leaves every field null, for callers that fill the properties afterwards.
        /// </summary>
        public CardDiskMapping() { }

        /// <summary>
        /// Leaves StoragePool null; the six-argument overload sets it as well.
        /// </summary>
        public CardDiskMapping(string cardName, string dalvarexDrive, string windowsDisk, string diskPathName, string logicalDrive)
        {
            this.cardName = cardName;
            this.dalvarexDrive = dalvarexDrive;
            this.windowsDisk = windowsDisk;
            this.diskPathName = diskPathName;
            this.logicalDrive = logicalDrive;
        }

        public CardDiskMapping(string cardName, string dalvarexDrive, string windowsDisk, string diskPathName, string logicalDrive, string storagePool)
        {
            this.cardName = cardName;
            this.dalvarexDrive = dalvarexDrive;
            this.windowsDisk = windowsDisk;
            this.diskPathName = diskPathName;
            this.logicalDrive = logicalDrive;
            this.storagePool = storagePool;
        }

        public string CardName
        {
            get { return cardName; }
            set { cardName = value; }
        }

        public string DalvarexDrive
        {
            get { return dalvarexDrive; }
            set { dalvarexDrive = value; }
        }

        public string WindowsDisk
        {
            get { return windowsDisk; }
            set { windowsDisk = value; }
        }

        public string DiskPathName
        {
            get { return diskPathName; }
            set { diskPathName = value; }
        }

        public string LogicalDrive
        {
            get { return logicalDrive; }
            set { logicalDrive = value; }
        }

        public string StoragePool
        {
            get { return storagePool; }
            set { storagePool = value; }
        }
    }

    public class CardPCILocation
    {
        private string cardName;
        private int cardGW;
        private int bus;
        private int device;
        private int function;
        private string pciLocation;
        private int devId;

        /// <summary>
        /// Leaves the numeric fields at zero and CardName and PCILocation null, since nothing
        /// derives them here.
        /// </summary>
        public CardPCILocation() { }

        public CardPCILocation(int cardGwID, int bus, int device, int function, int devId)
        {
            // CardName is derived only at construction, so setting CardGW later does not change
            // it.
            this.CardName = Common.cardNameFromGW(cardGwID);
            this.CardGW = cardGwID;
            this.Bus = bus;
            this.Device = device;
            this.Function = function;
            // Pads bus to three digits and device to two, so bus 3, device 5, function 1 gives
            // "003:05.1". Wider numbers are written in full, so bus 1234 gives "1234:05.1". The
            // string is built once here, and later calls to the Bus, Device or Function setters do
            // not update it unless PCILocation is set too.
            this.PCILocation = string.Format("{0:000}:{1:00}.{2}", this.Bus, this.Device, this.Function);
            this.DevId = devId;
        }

        public string CardName
        {
            get { return cardName; }
            set { cardName = value; }
        }
        public int CardGW
        {
            get { return cardGW; }
            set { cardGW = value; }
        }
        public int Bus
        {
            get { return bus; }
            set { bus = value; }
        }

        public int Device
        {
            get { return device; }
            set { device = value; }
        }

        public int Function
        {
            get { return function; }
            set { function = value; }
        }

        public string PCILocation
        {
            get { return pciLocation; }
            set { pciLocation = value; }
        }

        public int DevId
        {
            get { return devId; }
            set { devId = value; }
        }
    }
}
