/*
 * Converts sampler and injector error numbers into short text messages. The static constructor
 * fills a private dictionary once. GetErrorString then checks a reserved numeric range first, then
 * the dictionary, and last builds a fallback message that includes the number, so it returns a
 * string for every int and never throws on lookup. Many codes share one message, so text cannot be
 * traced back to a single code.
 */
using System.Collections.Generic;


namespace GC7890Client
{
    /// <summary>
    /// The dictionary stays private, so callers can read messages only through GetErrorString and
    /// cannot change them.
    /// </summary>
    public static class SamplerErrorCode
    {
        /// <summary>
        /// Specifies no ALS error
        /// </summary>
        public const int NO_ERROR = 0;

        // container for error code return codes
        private static Dictionary<int, string> Table;

        /// <summary>
        /// Class constructor. This initializes the table
        /// containing the error codes.
        /// </summary>
        static SamplerErrorCode()
        {
            // Keys must be unique: a repeated Add throws ArgumentException inside the static
            // constructor, and the class then fails with TypeInitializationException on every use.
            // A key placed anywhere from 405 to 545 would never be returned, because
            // GetErrorString answers that range before reading the table.
            Table = new Dictionary<int, string>();
            // Codes 103 to 108 cover tray, injector and barcode reader presence and the stop
            // button. Code 806 further down is the back-injector counterpart of 106, at 700
            // higher.
            Table.Add(103, "Bottle left in tray gripper");
            Table.Add(104, "Tray bottle Missing");
            Table.Add(105, "Stopped by stop button");
            Table.Add(106, "Front Injector not Present");
            Table.Add(107, "Tray not Present");
            Table.Add(108, "No Barcode reader");
            // The front injector uses 110 to 117, and the rear injector has the same meanings ten
            // higher, at 120 to 127.
            Table.Add(110, "Front injector com error");
            Table.Add(111, "Front syringe error");
            Table.Add(112, "Front turret error");
            Table.Add(113, "Front plunger error");
            Table.Add(114, "Front incomplete injection");
            Table.Add(115, "Front injector PreRun > 10min");
            Table.Add(116, "Front door open or injector not mounted");
            Table.Add(117, "Front injector reset");
            Table.Add(120, "Rear injector com error");
            Table.Add(121, "Rear syringe error");
            Table.Add(122, "Rear turret error");
            Table.Add(123, "Rear plunger error");
            Table.Add(124, "Rear incomplete injection");
            Table.Add(125, "Rear injector PreRun > 10min.");
            Table.Add(126, "Rear door open or injector not mounted");
            Table.Add(127, "Rear injector reset");
            Table.Add(138, "One or more setpoints out of range");
            Table.Add(144, "Tray position is invalid");
            Table.Add(145, "Illegal turret position");
            Table.Add(155, "Injection State Error");
            // Every code from 180 to 199 maps to the same barcode reader text, so the exact number
            // survives only if the caller keeps it alongside the message.
            Table.Add(180, "Barcode reader Error");
            Table.Add(181, "Barcode reader Error");
            Table.Add(182, "Barcode reader Error");
            Table.Add(183, "Barcode reader Error");
            Table.Add(184, "Barcode reader Error");
            Table.Add(185, "Barcode reader Error");
            Table.Add(186, "Barcode reader Error");
            Table.Add(187, "Barcode reader Error");
            Table.Add(188, "Barcode reader Error");
            Table.Add(189, "Barcode reader Error");
            Table.Add(190, "Barcode reader Error");
            Table.Add(191, "Barcode reader Error");
            Table.Add(192, "Barcode reader Error");
            Table.Add(193, "Barcode reader Error");
            Table.Add(194, "Barcode reader Error");
            Table.Add(195, "Barcode reader Error");
            Table.Add(196, "Barcode reader Error");
            Table.Add(197, "Barcode reader Error");
            Table.Add(198, "Barcode reader Error");
            Table.Add(199, "Barcode reader Error");
            // The front injector blocks 200–206, 220–227, 240–247, 250–252 and 280–284 are
            // mirrored for the back injector at 700 higher, in 900–984. For example, 222 and 922
            // both report a turret error.
            Table.Add(200, "Front injector syringe error");
            Table.Add(201, "Front injector syringe error");
            Table.Add(202, "Front injector syringe error");
            Table.Add(203, "Front injector syringe error");
            Table.Add(204, "Front injector syringe error");
            Table.Add(205, "Front injector syringe error");
            Table.Add(206, "Front injector syringe error");
            Table.Add(220, "Front injector turret error");
            Table.Add(221, "Front injector turret error");
            Table.Add(222, "Front injector turret error");
            Table.Add(223, "Front injector turret error");
            Table.Add(224, "Front injector turret error");
            Table.Add(225, "Front injector turret error");
            Table.Add(226, "Front injector turret error");
            Table.Add(227, "Front injector turret error");
            Table.Add(240, "Front injector plunger error");
            Table.Add(241, "Front injector plunger error");
            Table.Add(242, "Front injector plunger error");
            Table.Add(243, "Front injector plunger error");
            Table.Add(244, "Front injector plunger error");
            Table.Add(245, "Front injector plunger error");
            Table.Add(246, "Front injector plunger error");
            Table.Add(247, "Front injector plunger error");
            Table.Add(250, "Front injector has no vial in turret");
            Table.Add(251, "Front injector has vial in turret");
            Table.Add(252, "Front injector bad turret sensor");
            Table.Add(280, "Front injector door or mount");
            Table.Add(281, "Front injector door or mount");
            Table.Add(282, "Front injector not aligned");
            Table.Add(283, "Front injector door or mount");
            Table.Add(284, "Front injector Timeout");
            // Code 300 has no back-injector counterpart at 1000; from 301 on, the codes concern
            // the tray and the barcode reader.
            Table.Add(300, "Front injector Reset");
            Table.Add(301, "Tray in parked position");
            Table.Add(302, "Rack not present invalid position");
            Table.Add(303, "Barcode reader-Tray communication error");
            // Codes 310 to 372 repeat the axis and gripper texts across several numbers: 310, 314,
            // 330, 360 and 370 all read "Tray x-axis error".
            Table.Add(310, "Tray x-axis error");
            Table.Add(311, "Tray y-axis error");
            Table.Add(312, "Tray z-axis error");
            Table.Add(313, "Tray gripper error");
            Table.Add(314, "Tray x-axis error");
            Table.Add(315, "Tray y-axis error");
            Table.Add(316, "Tray z-axis error");
            Table.Add(317, "Tray gripper error");
            Table.Add(330, "Tray x-axis error");
            Table.Add(331, "Tray y-axis error");
            Table.Add(332, "Tray z-axis error");
            Table.Add(333, "Tray gripper error");
            Table.Add(334, "Tray gripper error");
            Table.Add(335, "Tray gripper error");
            Table.Add(336, "Tray error");
            Table.Add(346, "Tray x-axis system calibration error");
            Table.Add(347, "Tray z-axis system calibration error");
            Table.Add(350, "Tray Missing sensor error");
            Table.Add(355, "Tray x-axis system calibration error");
            Table.Add(356, "Tray z-axis system calibration error");
            Table.Add(360, "Tray x-axis error");
            Table.Add(361, "Tray y-axis error");
            Table.Add(362, "Tray z-axis error");
            Table.Add(363, "Tray gripper error");
            Table.Add(370, "Tray x-axis error");
            Table.Add(371, "Tray y-axis error");
            Table.Add(372, "Tray z-axis error");
            Table.Add(380, "No Barcode reader");
            // Code 400 is the highest entry below the back-injector block that starts at 806. The
            // 405–545 span between them is answered by the range check in GetErrorString, not by
            // entries here.
            Table.Add(400, "Controller error with Device");
            Table.Add(806, "Back injector not Present");
            Table.Add(900, "Back injector syringe error");
            Table.Add(901, "Back injector syringe error");
            Table.Add(902, "Back injector syringe error");
            Table.Add(903, "Back injector syringe error");
            Table.Add(904, "Back injector syringe error");
            Table.Add(905, "Back injector syringe error");
            Table.Add(906, "Back injector syringe error");
            Table.Add(920, "Back injector turret error");
            Table.Add(921, "Back injector turret error");
            Table.Add(922, "Back injector turret error");
            Table.Add(923, "Back injector turret error");
            Table.Add(924, "Back injector turret error");
            Table.Add(925, "Back injector turret error");
            Table.Add(926, "Back injector turret error");
            Table.Add(927, "Back injector turret error");
            Table.Add(940, "Back injector plunger error");
            Table.Add(941, "Back injector plunger error");
            Table.Add(942, "Back injector plunger error");
            Table.Add(943, "Back injector plunger error");
            Table.Add(944, "Back injector plunger error");
            Table.Add(945, "Back injector plunger error");
            Table.Add(946, "Back injector plunger error");
            Table.Add(947, "Back injector plunger error");
            Table.Add(950, "Back injector has no vial in turret");
            Table.Add(951, "Back injector has vial in turret");
            Table.Add(952, "Back injector bad turret sensor");
            Table.Add(980, "Back injector door or mount");
            Table.Add(981, "Back injector door or mount");
            Table.Add(982, "Back injector not aligned");
            Table.Add(983, "Back injector door or mount");
            Table.Add(984, "Back injector Timeout");

        }

        /// <summary>
        /// This method returns the string corresponding to the error
        /// code given as an int.
        /// </summary>
        public static string GetErrorString(int code)
        {
            // Checked before the table, so 405 through 545 inclusive always give the generic
            // electronics message. For example, 500 returns "ALS Electronics error", while 404 and
            // 546 fall through to the table and, having no entry there, to the fallback.
            if (code >= 405 && code <= 545)
                return "ALS Electronics error";

            if (Table.ContainsKey(code))
            {
                // Known codes return their stored text: for example, 806 gives "Back injector not
                // Present".
                return Table[code];
            }
            else
            {
                // Unknown codes end here, including NO_ERROR (0) and negative codes. Code 0 gives
                // "Unknown sampler or injector error number 0", so a caller that wants no message
                // on success must check for NO_ERROR itself.
                return "Unknown sampler or injector error number " + code.ToString();
            }
        }
    }
}
