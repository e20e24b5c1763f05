/*
 * Fetches the installed cards from the native layer in one marshalled table and turns each entry
 * into a CardPCILocation kept in an instance list. call_DaltevikGetGWIDandPCI fills the list and
 * reports the card count, and getCardPCILocationList returns it. That list has the same type that
 * DriveMappingData.call_DaltevikGetDriveList takes as input.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using fenbeTor.DataModel;
using System.Windows.Forms;

namespace fenbeTor
{
    #pragma warning disable 1591
    [System.Security.SuppressUnmanagedCodeSecurity]
    class PCILocationData
    {
        /// <summary>
        /// Fixes the inline array lengths of the marshalled tables.
        /// </summary>
        const int MAX_CARDS = 64;

        private List<CardPCILocation> cardPCILocationsList = null;
        public PCILocationData()
        {
            cardPCILocationsList = new List<CardPCILocation>();
        }

        public List<CardPCILocation> getCardPCILocationList()
        {
            return cardPCILocationsList;
        }

        /// <summary>
        /// Appends without checking for duplicates; the list only grows.
        /// </summary>
        public void addCardPCILocation(CardPCILocation pciLocation)
        {
            cardPCILocationsList.Add(pciLocation);
        }

       
        #region Mirarex Card List
        // Card Listing

        [StructLayout(LayoutKind.Sequential)]
        struct CardData
        {
            /// <summary>
            /// numCards tells how many leading slots of the three parallel arrays are valid; with
            /// 64-slot Int32 arrays the struct marshals to 4 + 3 × 256 = 772 bytes.
            /// </summary>
            public Int32 numCards;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_CARDS)]
            public Int32 [] gwIds;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_CARDS)]
            public Int32[] pciBuses;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_CARDS)]
            public Int32[] pciDevices;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct PCI_DEVMGR_DETAILS
        {
            public UInt16 VendorID;
            public UInt16 DeviceID;
            public UInt16 SubSystemID;
            public UInt16 SubSystemVendorID;
            public UInt16 RevisionID;
            public UInt16 Bus;
            public UInt16 Device;
            public UInt16 Function;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct PCI_DEVMGR_DETAILS_Array
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_CARDS)]
            public PCI_DEVMGR_DETAILS[] pci_devmgr_details;
        }


        
        /// <summary>
        /// Copies a zero-filled CardData into a CoTaskMem block and passes the pointer by ref to
        /// the native call. On a zero return code it reads the table back and adds one location per
        /// reported card. The block is freed on both paths, and true is returned only on success.
        /// </summary>
        public bool call_DaltevikGetGWIDandPCI(ref int numCards)
        {
            bool returnVal = false;

            CardData ret_data = new CardData();
            ret_data.gwIds = new Int32[MAX_CARDS];
            ret_data.pciBuses = new Int32[MAX_CARDS];
            ret_data.pciDevices = new Int32[MAX_CARDS];

            IntPtr ptr = Marshal.AllocCoTaskMem(Marshal.SizeOf(ret_data));
            Marshal.StructureToPtr(ret_data, ptr, false);

            int err = Common.DaltevikGetGWIDandPCI_Func(ref ptr);
            if (err == 0)
            {
                // Processing output
                CardData retData = (CardData)Marshal.PtrToStructure(ptr, typeof(CardData));
                // numCards is reported even when it is zero; a zero count is only logged.
                numCards = retData.numCards;                
                if (retData.numCards < 1)
                {
                    Common.logToResults("Number of cards is zero while calling DaltevikGetGWIDandPCI");    
                }

                for (int i = 0; i < retData.numCards; i++)
                {   
                    string cardName = Common.cardNameFromGW(retData.gwIds[i]);
                    int pciDeviceFunction = retData.pciDevices[i];

                    // pciDevices packs the device in the high 16 bits and the function in the low
                    // 16, e.g. 0x00030001 gives device 3 and function 1.
                    Int32 device = pciDeviceFunction >> 16;
                    Int32 function = pciDeviceFunction & 0xFFFF;
                            
                    StringBuilder cardTypeStr = new StringBuilder(10);                    
                    bool isB4 = false;
                    ushort devId = 0;
                    // Only devId from this query reaches the location record.
                    Common.DaltevikGetCardTypeGUI_Func(retData.pciBuses[i], device, function, retData.numCards, cardTypeStr, ref isB4, ref devId);
                    
                    CardPCILocation cardLocation = new CardPCILocation(retData.gwIds[i], retData.pciBuses[i], device, function, devId);
                    addCardPCILocation(cardLocation); 
                }

                returnVal = true;
            }
            else
            {

                string errMsg = "Unable to communicate with the system to get the PCI-Location information. Error code: " + err;
                MessageBox.Show(errMsg, "PCI Location", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Common.logToResults(errMsg);
            }
            Marshal.FreeCoTaskMem(ptr);

            return returnVal;
        }    
 
        #endregion
    }
    #pragma warning restore 1591
}
