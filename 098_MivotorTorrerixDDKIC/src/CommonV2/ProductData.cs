/*
 * Groups the five product-data text fields, each held as a FirmwareString; one constructor
 * default-constructs all five and the other builds each from a given string.
 */
using Mivotor.Torrerix.DDK.IC.Common;

namespace Mivotor.Torrerix.DDK.IC.CommonV2
{
    internal class ProductData
    {
        public FirmwareString ProductId { get; set; }

        public FirmwareString ProductType { get; set; }

        public FirmwareString BestUsedByDate { get; set; }

        public FirmwareString SerialNumber { get; set; }

        public FirmwareString LotNumber { get; set; }

        /// <summary>
        /// Creating every field here means none of the five properties is null right after
        /// construction, so callers can read them without checks.
        /// </summary>
        public ProductData()
        {
            this.ProductId = new FirmwareString();
            this.ProductType = new FirmwareString();
            this.BestUsedByDate = new FirmwareString();
            this.SerialNumber = new FirmwareString();
            this.LotNumber = new FirmwareString();
        }

        public ProductData(string productId, string productType, string bestUsedByDate, string serialNumber, string lotNumber)
        {
            this.ProductId = new FirmwareString(productId);
            this.ProductType = new FirmwareString(productType);
            this.BestUsedByDate = new FirmwareString(bestUsedByDate);
            this.SerialNumber = new FirmwareString(serialNumber);
            this.LotNumber = new FirmwareString(lotNumber);
        }
    }
}
