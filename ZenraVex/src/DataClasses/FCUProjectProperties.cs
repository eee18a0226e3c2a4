/*
 * Holds an FCU's selected product code, a scaling factor and a checksum value, and provides static
 * lookups over the ProductCodeType enum. The enum values fall into the three DeviceType kinds by
 * their upper 16 bits, and each value maps to a full-scale number through GetUpperRange.
 * SetProductCode combines both lookups: it lists the codes of one device type and takes the first
 * whose upper range matches, because a range value alone does not identify a code. For XML, the
 * code is written through the numeric productCode, while the enum-typed ProductCode is ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using ZenraVex.Utilities;

namespace ZenraVex.DataClasses
{
    // New for MCore
    /// <summary>
    /// Class that contains the properties of an FCU.
    /// </summary>
    [System.Serializable]
    public class FCUProjectProperties : BasicDataClass, IChecksum
    {
        #region Private-Variable declaration
        /// <summary>
        /// Backing store shared by cs, SetCS and GetCS; nothing in this class computes it.
        /// </summary>
        private ulong m_cs;
        /// <summary>
        /// New instances start as SCF_0_100 unless a setter or SetProductCode changes it.
        /// </summary>
        private ProductCodeType m_productCode = ProductCodeType.SCF_0_100;
        /// <summary>
        /// Defaults to 1.0; the setter enforces no range.
        /// </summary>
        private float m_factor = 1.0F;
        #endregion

        #region Constructor
        public FCUProjectProperties() { }
        #endregion

        #region properties
        /// <summary>
        /// Device type code, see GetUpperRange for more information
        /// </summary>
        [XmlIgnore]
        public ProductCodeType ProductCode
        {
            get { return m_productCode; }
            // Assigns without validation, unlike productCode, so an undefined value cast to
            // ProductCodeType is kept and makes GetUpperRange throw later.
            set { m_productCode = value; }
        }

        /// <summary>
        /// Device type code as number
        /// </summary>
        public uint productCode
        {
            // Returns the raw enum value, e.g. 0x05010300 for SCRPM_0_3000; no conversion to a
            // range happens here.
            get { return (uint)m_productCode; }
            set
            {
                // Is it a valid enumeration of value?
                if (Enum.IsDefined(typeof(ProductCodeType), (int)value))
                {
                    // Only exact enum values pass the check above, so a value with a valid upper
                    // part but an unlisted lower part, such as 0x05010600, is rejected.
                    m_productCode = (ProductCodeType)value;
                }
                else
                {
                    // Throws a plain Exception and leaves the current code unchanged.
                    throw new Exception("Invalid productCode value: " + value.ToString());
                }
            }
        }

        /// <summary>
        /// Looks up the code for a device type and full-scale value; with no match, such as SCF
        /// with 200, ProductCode stays as it was and no error is raised.
        /// </summary>
        public void SetProductCode(DeviceType deviceType, uint upperRange)
        {
            // The search is limited to one device type because equal ranges exist across types,
            // e.g. 1000 for SCVF_0_1000, SCRPM_0_1000 and SCF_0_1000.
            ProductCodeType[] fcus = GetAllProductCodes(deviceType);
            foreach (var item in fcus)
            {
                if (GetUpperRange(item) == upperRange)
                {
                    ProductCode = item;
                    // Stops at the first match in the order returned by GetAllProductCodes.
                    break;
                }
            }
        }

        public float factor
        {
            get { return m_factor; }
            set { m_factor = value; }
        }
        #endregion

        #region static FCU Code Description
        /// <summary>
        /// Kind of FCU: volume flow, speed or frequency.
        /// </summary>
        public enum DeviceType
        {
            SCVF,
            SCRPM,
            SCF
        }

        /// <summary>
        /// Product codes of the FCUs. The kind of FCU is given by the upper two bytes
        /// of the code, the full scale value by the product code itself.
        /// </summary>
        public enum ProductCodeType
        {
            /*----------- SCVF -----------*/
            SCVF_0_1 = 0x04020100,
            SCVF_0_2 = 0x04020200,
            SCVF_0_4 = 0x04020300,
            SCVF_0_5 = 0x04020400,
            SCVF_0_8 = 0x04020500,
            SCVF_0_10 = 0x04020600,
            SCVF_0_15 = 0x04020700,
            SCVF_0_16 = 0x04020800,
            SCVF_0_20 = 0x04020900,
            SCVF_0_30 = 0x04020A00,
            SCVF_0_40 = 0x04020B00,
            SCVF_0_60 = 0x04020C00,
            SCVF_0_65 = 0x04020D00,
            SCVF_0_70 = 0x04020E00,
            SCVF_0_75 = 0x04020F00,
            SCVF_0_80 = 0x04021000,
            SCVF_0_100 = 0x04021100,
            SCVF_0_150 = 0x04021200,
            SCVF_0_160 = 0x04021300,
            SCVF_0_200 = 0x04021400,
            SCVF_0_250 = 0x04021500,
            SCVF_0_300 = 0x04021600,
            SCVF_0_600 = 0x04021700,
            SCVF_0_700 = 0x04021800,
            SCVF_0_750 = 0x04021900,
            SCVF_0_800 = 0x04021A00,
            SCVF_0_1000 = 0x04021B00,
            SCVF_0_1500 = 0x04021C00,

            /*----------- SCRPM -----------*/
            SCRPM_0_500 = 0x05010100,
            SCRPM_0_1000 = 0x05010200,
            SCRPM_0_3000 = 0x05010300,
            SCRPM_0_10000 = 0x05010400,
            SCRPM_0_50000 = 0x05010500,

            /*----------- SCF -----------*/
            SCF_0_100 = 0x08010100,
            SCF_0_500 = 0x08010200,
            SCF_0_1000 = 0x08010300,
            SCF_0_2500 = 0x08010400,
            SCF_0_5000 = 0x08010500,
        }


        /// <summary>
        /// Gets the device type by product code.
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <returns></returns>
        public static DeviceType GetDeviceType(ProductCodeType productCode)
        {
            // Casting to uint keeps the bit pattern, so the mask tests below work on the raw code.
            uint pcode = (uint)productCode;
            // Only the upper 16 bits decide the kind: SCVF_0_1 = 0x04020100 masks to 0x04020000
            // and yields SCVF, whatever the lower bits hold.
            if ((pcode & 0xFFFF0000) == 0x04020000)
            {
                return DeviceType.SCVF;
            }
            else if ((pcode & 0xFFFF0000) == 0x05010000)
            {
                return DeviceType.SCRPM;
            }
            else if ((pcode & 0xFFFF0000) == 0x08010000)
            {
                return DeviceType.SCF;
            }
            else
            {
                // Reached only for values outside the three prefixes, which no declared enum
                // member has.
                throw new Exception("Invalid productCode value: " + pcode.ToString());
            }
        }

        /// <summary>
        /// Gets all product codes by device type.
        /// </summary>
        /// <param name="deviceType">Type of the device.</param>
        /// <returns></returns>
        public static ProductCodeType[] GetAllProductCodes(DeviceType deviceType)
        {
            List<ProductCodeType> lst = new List<ProductCodeType>();
            // Enum.GetValues lists every declared member, and each has one of the three known
            // prefixes, so the GetDeviceType call below does not throw here.
            ProductCodeType[] productCode = (ProductCodeType[])Enum.GetValues(typeof(ProductCodeType));
            foreach (var item in productCode)
            {
                if(GetDeviceType(item) == deviceType)
                    lst.Add(item);
            }

            // For a DeviceType value outside the three declared ones, the array is empty.
            return lst.ToArray();
        }

        /// <summary>
        /// Gets the full range value by product code.
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <returns></returns>
        public static uint GetUpperRange(ProductCodeType productCode)
        {
            // Maps each declared code to its full-scale number; the number alone does not identify
            // the device type, since 100, 500 and 1000 each occur for more than one type.
            switch (productCode)
            {
                case ProductCodeType.SCVF_0_1:
                    return 1;
                case ProductCodeType.SCVF_0_2:
                    return 2;
                case ProductCodeType.SCVF_0_4:
                    return 4;
                case ProductCodeType.SCVF_0_5:
                    return 5;
                case ProductCodeType.SCVF_0_8:
                    return 8;
                case ProductCodeType.SCVF_0_10:
                    return 10;
                case ProductCodeType.SCVF_0_15:
                    return 15;
                case ProductCodeType.SCVF_0_16:
                    return 16;
                case ProductCodeType.SCVF_0_20:
                    return 20;
                case ProductCodeType.SCVF_0_30:
                    return 30;
                case ProductCodeType.SCVF_0_40:
                    return 40;
                case ProductCodeType.SCVF_0_60:
                    return 60;
                case ProductCodeType.SCVF_0_65:
                    return 65;
                case ProductCodeType.SCVF_0_70:
                    return 70;
                case ProductCodeType.SCVF_0_75:
                    return 75;
                case ProductCodeType.SCVF_0_80:
                    return 80;
                case ProductCodeType.SCVF_0_100:
                    return 100;
                case ProductCodeType.SCVF_0_150:
                    return 150;
                case ProductCodeType.SCVF_0_160:
                    return 160;
                case ProductCodeType.SCVF_0_200:
                    return 200;
                case ProductCodeType.SCVF_0_250:
                    return 250;
                case ProductCodeType.SCVF_0_300:
                    return 300;
                case ProductCodeType.SCVF_0_600:
                    return 600;
                case ProductCodeType.SCVF_0_700:
                    return 700;
                case ProductCodeType.SCVF_0_750:
                    return 750;
                case ProductCodeType.SCVF_0_800:
                    return 800;
                case ProductCodeType.SCVF_0_1000:
                    return 1000;
                case ProductCodeType.SCVF_0_1500:
                    return 1500;

                case ProductCodeType.SCRPM_0_500:
                    return 500;
                case ProductCodeType.SCRPM_0_1000:
                    return 1000;
                case ProductCodeType.SCRPM_0_3000:
                    return 3000;
                case ProductCodeType.SCRPM_0_10000:
                    return 10000;
                case ProductCodeType.SCRPM_0_50000:
                    return 50000;

                case ProductCodeType.SCF_0_100:
                    return 100;
                case ProductCodeType.SCF_0_500:
                    return 500;
                case ProductCodeType.SCF_0_1000:
                    return 1000;
                case ProductCodeType.SCF_0_2500:
                    return 2500;
                case ProductCodeType.SCF_0_5000:
                    return 5000;

                // An integer cast to ProductCodeType that is not a declared member ends here and
                // throws.
                default:
                    throw new Exception("Invalid productCode value: " + productCode.ToString());
            }
        }
        #endregion

        #region IChecksum Members

        /// <summary>
        /// Gets or sets the cs.
        /// </summary>
        /// <value>The cs.</value>
        public ulong cs
        {
            // cs, SetCS and GetCS all use m_cs, so a value set through any of them is read back
            // unchanged by the others.
            get
            {
                return m_cs;
            }
            set
            {
                m_cs = value;
            }
        }

        /// <summary>
        /// Sets the CS.
        /// </summary>
        /// <param name="cs">The cs.</param>
        public void SetCS(ulong cs)
        {
            m_cs = cs;
        }

        /// <summary>
        /// Gets the CS.
        /// </summary>
        /// <returns></returns>
        public ulong GetCS()
        {
            // Reads through the cs property rather than the field; both return the same value.
            return cs;
        }

        #endregion

    }
}
