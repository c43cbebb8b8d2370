/*
 * Maps numeric toolkit error codes to readable text and picks that text for an exception whose
 * HResult, once masked, matches a known code. A static constructor fills a private dictionary
 * once, before the class is first used, and GetMessage only reads from it. So every caller shares
 * the same table and needs no setup call. When the masked code has no entry, GetMessage falls back
 * to the exception's own Message. The caller gets either a stored toolkit message or the
 * exception's text, and the result does not show which one it is.
 */
using System;
using System.Collections.Generic;

namespace Brimerel.Converters
{
    /// <summary>
    /// Empower toolkit error messages
    /// </summary>
    public static class ErrorMessages
    {
        /// <summary>
        /// Keyed by the masked error code, for example 512 or 1024; the values are the strings that
        /// GetMessage returns. The field is readonly, so the reference is set once, in the static
        /// constructor. No other member of this class adds or removes entries, so the contents stay
        /// as built.
        /// </summary>
        private static readonly IDictionary<int, string> ToolkitErrorStrings;

        /// <summary>
        /// Runs once, before the first use of ErrorMessages. Every Add must use a distinct key,
        /// because Dictionary.Add throws ArgumentException on a duplicate. An exception here
        /// becomes a TypeInitializationException on this and every later access to the class, which
        /// would also stop GetMessage from working. The entries are not strictly sorted, so before
        /// adding a code, search the whole list for that number.
        /// </summary>
        static ErrorMessages()
        {
            // The table is filled in a local variable and stored in the static field only after
            // the last Add. The field is therefore never set to a partly filled table.
            var errors = new Dictionary<int, string>();
            // Codes 512 through 601 form an unbroken run with one entry per integer. Codes 602 to
            // 605 have no entry, so a masked code in that gap gets the exception's own message
            // from GetMessage.
            errors.Add(512, "There are no IDS to be fetched.");
            errors.Add(513, "Index is out of range.");
            errors.Add(514, "valueObject is out of range.");
            errors.Add(515, "Invalid valueObject.");
            errors.Add(516, "Fetch: There are no values in the Fields collection.");
            errors.Add(517, "Login required.");
            errors.Add(518, "Project - Login: Invalid project name.");
            errors.Add(519, "Project - Login: Invalid User/Password.");
            errors.Add(520, "Login failed.");
            errors.Add(521, "Fetch: ChannelViewer's Fields Type is incorrect.");
            errors.Add(522, "Requested ID(s) was invalid.");
            errors.Add(523, "Oracle Error.");
            errors.Add(524, "Invalid field type.");
            errors.Add(525, "Can not get selected ids: Project Window is not running per Tool Kit login values.");
            errors.Add(526, "Can not get selected ids: Project Window is not displaying the correct view.");
            errors.Add(527, "Project: Error launching application.");
            errors.Add(528, "Fetch: A SearchField name was not found in Fields.");
            errors.Add(529, "Fetch: A SearchField condition was invalid");
            errors.Add(530, "Fields Type can not be modified.");
            errors.Add(531, "ToolKit Option required to use this object.");
            errors.Add(532, "Could not fetch requested method.");
            errors.Add(533, "Method is permanently locked.");
            errors.Add(534, "Method is currently being edited by another user.");
            errors.Add(535, "Method is too big.");
            errors.Add(536, "SampleSetMethod - Store: SampleSetLines is empty.");
            errors.Add(537, "SampleSetMethod - Store: SampleSetLine function property can not be 0.");
            errors.Add(538, "SampleSetMethod - Store: SampleSetLine MethodSetOrReportMethod property must be set.");
            errors.Add(539, "Comments: May only be set for the first version of a method.");
            errors.Add(540, "SampleSetMethod - Store: SampleSetLine DataStart must be less than RunTime.");
            errors.Add(541, "SampleSetMethod - Store (MoleWeights): A minimum of one molecular weight must be entered for a GPC Narrow Standard.");
            errors.Add(542, "SampleSetMethod - Store (Moments): GPC Broad Standard average have been entered incorrectly. A minimum of 2 averages must be entered and average must be ordered such that: Mn < Mv < Mw < Mz < Mz+1.");
            errors.Add(543, "SampleSetMethod - Store: Duplicate Start values were found in the KAlpha table.");
            errors.Add(544, "SampleSetMethod - Store (CumPercents): Can not have duplicate molecular weights.");
            errors.Add(545, "SampleSetMethod - Store (CumPercents): Can not have duplicate percents.");
            errors.Add(546, "SampleSetMethod - Store (CumPercents): At least two rows need to be entered.");
            errors.Add(547, "Instrument - Connect: Already connected to the Instrument Server.");
            errors.Add(548, "Instrument - Connect: Currently connecting to the Instrument Server.");
            errors.Add(549, "Instrument.Connect required.");
            errors.Add(550, "Instrument - Failed to re-connect to Instrument Server.");
            errors.Add(551, "Instrument: invalid SampleSetLine.");
            errors.Add(552, "Instrument: No instrument matches found.");
            errors.Add(553, "Instrument - Setup Instruments: invalid Instrument Method name.");
            errors.Add(554, "Instrument: Error in Chromatographic System.");
            errors.Add(555, "Instrument: Processing Printer is required.");
            errors.Add(556, "Instrument: can not connect to the Processing Server.");
            errors.Add(557, "Instrument: Processing Server Error.");
            errors.Add(558, "Instrument - Flow: A, B, C or D is invalid.");
            errors.Add(559, "Instrument - Flow: A + B + C + D must equal 100 Percent.");
            errors.Add(560, "Instrument - Flow: Invalid low/high pressure limit or low pressure limit is greater than the high pressure limit.");
            errors.Add(561, "Instrument - Flow: Invalid ramp valueObject.");
            errors.Add(562, "Chrom: Invalid Chromatogram type.");
            errors.Add(563, "Chrom: There are too may IDs to be fetched.");
            errors.Add(564, "Chrom: Cannot open file.");
            errors.Add(565, "Instrument: Cannot Pause or Replace the Chromatographic System when it is executing SelectedLines.");
            errors.Add(566, "Instrument - Rerun: Cannot modify entire SampleSetId - must use selected lines.");
            errors.Add(567, "Instrument - Run / Rerun: selected line indices must be in sequential order.");
            errors.Add(568, "Instrument: Chromatographic System must be idle to perform an injection.");
            errors.Add(569, "Instrument - Inject / ReadyInject: The SampleSetLine's function valueObject is not a valid injection function.");
            errors.Add(570, "Instrument - Inject / ReadyInject: The SampleSetLine's number of injections must be one.");
            errors.Add(571, "Instrument - Run / Rerun: Line number is not within the range of the sample set method.");
            errors.Add(572, "Instrument - RunWaitingSampleSet: The current job's system status must be ' wait for user'.");
            errors.Add(573, "SampleSetMethod - Store: The Moments collection must either be empty or have a count of 6 Moment objects.");
            errors.Add(574, "SampleSetMethod - Store: The Moments collection items must be order by Moment.Moment equaling Mn, Mw, Mz, Mz+1, Mv, and MP in that order.");
            errors.Add(575, "Instrument: Chromatographic Systems with multiple pumps not supported.");
            errors.Add(576, "Archive - There was a serialization error during a read/write to the archive, see message center for details.");
            errors.Add(577, "Archive - Attempt to collect unknown type");
            errors.Add(578, "Archive - Error opening archive file");
            errors.Add(579, "DbProject - The Project name contains invalid characters!");
            errors.Add(580, "DbProject - The length of the Project name is too long - See Message Board for more information.");
            errors.Add(581, "DbProject - The name is already used by another Project on this database.");
            errors.Add(582, "DbProject - The Project name must start with a letter.");
            errors.Add(583, "DbProject - The User Type is not valid on this database.");
            errors.Add(584, "DbProject - An internal error has occurred while obtaining the project names.");
            errors.Add(585, "DbProject - The Comments cannot be empty when Full Audit Trail is enabled.");
            errors.Add(586, "DbProject - The source Project specified is not a valid source Project for this operation.");
            errors.Add(587, "DbProject - A unique name must be provided before the Project can be created.");
            errors.Add(588, "DbProject - An unknown error has occurred while creating the project - See Message Board for more information.");
            errors.Add(589, "DbProject - The Group or World access type must be a valid user type or is empty.");
            errors.Add(590, "UserGroup - An internal error has occurred while obtaining the members of the Group - See Message Board for more information.");
            errors.Add(591, "UserGroup - User does not have the privilege to perform this action on the Group - See Message Board for more information.");
            errors.Add(592, "UserGroup - The User Group could not be removed - See Message Board for more information.");
            errors.Add(593, "UserGroup - The User Group could not be renamed - See Message Board for more information.");
            errors.Add(594, "UserGroup - User could not be added to the Group, or is already a member - See Message Board for more information.");
            errors.Add(595, "UserGroup - User could not be removed from the Group - See Message Board for more information.");
            errors.Add(596, "UserGroup - User cannot be removed because they are not a member of the Group - See Message Board for more information.");
            errors.Add(597, "UserGroup - The User Group cannot be renamed because the new name is already in use by another Group - See Message Board for more information.");
            errors.Add(598, "UserGroup - User does not exist on this database - See Message Board for more information.");
            errors.Add(599, "UserGroup - The User Group does not exists on this database - See Message Board for more information.");
            errors.Add(600, "UserGroup - The User Group already exists on this database - See Message Board for more information.");
            errors.Add(601, "UserGroup - The User Group could not be created - See Message Board for more information.");
            // After 601 the numbering resumes at 606 and becomes sparse: 613, 614, 616 to 620, 627
            // and 628 have no entry. A masked code equal to any of these falls back to ex.Message.
            errors.Add(606, "The length of the name is too long - See Message Board for more information.");
            errors.Add(607, "The name provided is not a valid name for a User, UserType, or UserGroup.");
            errors.Add(608, "User does not have sufficient privileges for this operation.");
            errors.Add(609, "Archive - The file currently exists and the Replace flag is set to 'False'");
            errors.Add(610, "DbProject - This field cannot be changed unless Full Audit Trail is enabled.");
            errors.Add(611, "Archive - Attempt to write objects to archive file opened for read, or read objects from archive file opened for write.");
            errors.Add(612, "InstrumentMethod - Store: InstSetups collection is empty.");
            errors.Add(615, "An option is required to open this method. Please make sure this option is enabled in the project - See Message Board for more information.");
            errors.Add(621, "Project - Login: User has been disabled.");
            errors.Add(622, "Project - Login: User has been removed.");
            errors.Add(623, "Project - Login: User does not exist.");
            errors.Add(624, "DbProject - The project path name must be one of the paths returned by the ProjectPathNames property");
            errors.Add(625, "User name is already in use - See Message Board for more information.");
            errors.Add(626, "User name must be between 4 and 30 characters.");
            errors.Add(629, "User account has expired.");
            // Code 630 has almost the same text as 1109; the two differ only in the final period.
            // Different codes can therefore produce nearly identical messages.
            errors.Add(630, "WebService Enabled - ThisToolkit Function is not available");
            errors.Add(631, "Project - Login: User password is below the minimum required length as set by the System Policies. Please log in directly to enter a new password.");
            errors.Add(632, "Project - LaunchMilApp: Unsupported User Interface");
            errors.Add(633, "Base Package Option has not been installed yet. Please install the option and try again.");
            // 639 is added before 634, 635 and 638. Insertion order has no effect, because lookup
            // goes by key alone. Between 633 and 670 the keys present are 634, 635, 638, 639, 641,
            // 646 to 654, 658, 662, 665 and 670.
            errors.Add(639, "DbProject: Could not find schema for project name supplied");
            errors.Add(634, "DbProject: Error exporting system audit trail");
            errors.Add(635, "DbProject: A Backup/Restore operation is currently in progress.");
            errors.Add(638, "DbProject: Cannot connect to Millennium database");
            errors.Add(641, "DbProject: Error opening INF file");
            errors.Add(646, "DbProject: Error opening the .INF file");
            errors.Add(647, "DbProject: Project already exists");
            errors.Add(648, "DbProject: The project name supplied is illegal");
            errors.Add(649, "DbProject: This project is currently in use");
            errors.Add(650, "DbProject: Error deleting project files");
            errors.Add(651, "DbProject: Error deleting project");
            // Code 652 has exactly the same text as 1098. Two different codes can yield the same
            // string, so a caller cannot recover the code from the returned message.
            errors.Add(652, "ToolKit: Comments are required for this operation");
            errors.Add(653, "Project - LoginY: Invalid Security Token");
            errors.Add(654, "Project - LoginY: The create date provided does not match database entry for this project");
            errors.Add(658, "The specified User Type is not a valid type for the User name supplied");
            errors.Add(662, "TkArchive: Error exporting JCAMP file");
            errors.Add(665, "DbProject: Error deleting project, project has descendents");
            errors.Add(670, "DBProject: Failed to set SDMS State");
            // Codes 768 to 777 form a second contiguous block of ten entries. Nothing is defined
            // between 671 and 767, so codes in that range fall through to the exception's message.
            errors.Add(768, "Toolkit Control - Notify Enable: Not connected to Processing Server.");
            errors.Add(769, "Toolkit Control - NotifyEnable: Error attempting to clear notification.");
            errors.Add(770, "Toolkit Control - NotifyEnable: At least one event notification property must be set.");
            errors.Add(771, "Toolkit Control - NotifyEnable: Error attempting to set notification.");
            errors.Add(772, "Toolkit Control - Connect: Could not connect to Processing Server.");
            errors.Add(773, "Toolkit Control: Connect: Already connected.");
            errors.Add(774, "Toolkit Control - Must be within a control's event handler to call this function.");
            errors.Add(775, "Toolkit Control - Continue: Processing Server error.");
            errors.Add(776, "Toolkit Control - NotifyEnable: The Processing Server already enabled for event notification.");
            errors.Add(777, "Toolkit Control - Continue: Could not update the result data in the Processing Server.");
            // 1024 starts the largest block. 1025 to 1027, 1029 and 1031 have no entry, and every
            // code from 1032 through 1139 has one.
            errors.Add(1024, "Toolkit Login required.");
            errors.Add(1028, "The Toolkit option is required to use this object. Please verify that the option is enabled for this project.");
            errors.Add(1030, "Method Set : you must set the Name property before calling Fetch.");
            errors.Add(1032, "Method could not be opened in the Project - See Message Board for more information.");
            errors.Add(1033, "Call the Fetch method before accessing this property.");
            errors.Add(1034, "Method Set Line : object has not be initialized within the collection.");
            errors.Add(1035, "Method name is not a valid name, or is empty.");
            errors.Add(1036, "The index is not within a valid range");
            errors.Add(1037, "Method : you must set the Name property before calling Fetch.");
            errors.Add(1038, "Cannot open Method because it is being edited by another user.");
            errors.Add(1039, "Method Set : cannot be saved because it has been permanently locked from change. Must set name property to a new name.");
            errors.Add(1040, "Method Set : cannot be saved because its size is too large.");
            errors.Add(1041, "Method Set : instrument method specified does not exist in this project.");
            errors.Add(1042, "Method Set : processing method specified does not exist in this project.");
            errors.Add(1043, "Method Set : report method specified does not exist in this project.");
            errors.Add(1044, "Method Set : export method specified does not exist in this project.");
            errors.Add(1045, "Method Copy : source project and destination project must be different!");
            errors.Add(1046, "Method Copy : the method in the destination project is permanently locked and cannot be overwritten.");
            errors.Add(1047, "An unspecified failure has occurred while saving the method to the database.");
            errors.Add(1048, "Method Copy : could not be copied to the destination project because an existing method with the same name and type is present and cannot be over written.");
            errors.Add(1049, "LCProcMethod : you must set the Name property of the object before calling Fetch.");
            errors.Add(1050, "Method : this method can not be removed.");
            // The text for 1051 is the same as for 1058 further down, so either code produces the
            // same message.
            errors.Add(1051, "LCProcMethod : ProcMthComponents collection failed to initialize properly.");
            errors.Add(1052, "LCProcMethod : NameGroups collection failed to initialize properly.");
            errors.Add(1053, "LCProcMethod : TimeGroups collection failed to initialize properly.");
            errors.Add(1054, "LCProcMethod : SysSuitParameters object failed to initialize properly.");
            errors.Add(1055, "SuitabilityLimit : unable to retrieve the field name.");
            errors.Add(1056, "LCProcMethod : cannot open a GPC processing method using this object.");
            errors.Add(1057, "Method Set : MethodSetLines collection failed to initialize properly.");
            errors.Add(1058, "LCProcMethod : ProcMthComponents collection failed to initialize properly.");
            errors.Add(1059, "This object only supports getting property values not setting properties!");
            errors.Add(1060, "LCProcMethod : IntegrationParameters failed to initialize properly.");
            errors.Add(1061, "MethodSetLine the channel name is not a valid - See Message Board for more information.");
            errors.Add(1062, "MethodSetLine the processing method name does not exist in this project - See Message Board for more information.");
            errors.Add(1063, "MethodSetLine the reporting method name does not exist in this project - See Message Board for more information.");
            errors.Add(1064, "Collection : the valueObject is not within a valid range.");
            errors.Add(1065, "LCCalibration : the requested calibration could not be fetched.");
            errors.Add(1066, "LCCalibration : the requested calibration type is GPC. This calibration type is not compatible with this object.");
            errors.Add(1067, "LCCalibration : LCCalCurves collection failed to initialize properly.");
            errors.Add(1068, "LCCalCurve : LCCalPoints collection failed to initialize properly.");
            errors.Add(1069, "LCCalCurve : AvgCalPoints collection failed to initialize properly.");
            errors.Add(1070, "An option is required to open this method. Please make sure that the option is enabled in the project - See Message Board for more information.");
            errors.Add(1071, "An option is required in order to access this interface. Please make sure that the option is turned on in the project - See Message Board for more information.");
            // The <Xxx> marker is part of the stored text and is returned unchanged. GetMessage
            // does no substitution, so any replacement with a real directory name has to happen in
            // the caller.
            errors.Add(1072, "ExportMethod : The directory <Xxx> for the export file does not exist, or is empty!");
            errors.Add(1073, "ExportMethod : The root filename cannot be a zero length string.");
            errors.Add(1074, "The string exceeds the maximum number of characters for this property!");
            errors.Add(1075, "ExportMethod : The FileRoot property contains invalid characters!");
            errors.Add(1076, "The reporting method does not exist in this project.");
            errors.Add(1077, "ProcessingRequest unable to connect to the processing server on the computer - See Message Board for more information.");
            errors.Add(1078, "ProcessingRequest unable to obtain the processing printers on the computer - See Message Board for more information.");
            errors.Add(1079, "ProcessingRequest : a failure occurred while running the request on the processing server.");
            errors.Add(1080, "ProcessingRequest : incomplete processing information to run the request.");
            errors.Add(1081, "ProcessingRequest : incomplete reporting information to run the request.");
            errors.Add(1082, "ProcessingRequest : incomplete exporting information to run the request.");
            errors.Add(1083, "ProcessingRequest : the Ids collection is empty.");
            errors.Add(1084, "ProcessingRequest : a failure occurred while fetching the registered nodes from the database.");
            errors.Add(1085, "AlterSample : the Id property is not valid, or this Injection Id doesn't exist in this project.");
            errors.Add(1086, "AlterSample : the Injection could not be fetched from the project.");
            errors.Add(1087, "AlterSample : this property is read-only. You cannot assign it a new valueObject.");
            errors.Add(1088, "AlterSample : an error occurred while attempting to update this sample in the database.");
            errors.Add(1089, "AlterSample : you must call Fetch() first before calling this method or property.");
            errors.Add(1090, "LCProcMethod: ProcMthComponents collection failed to serialize properly.");
            errors.Add(1091, "LCProcMethod: TimeGroups collection failed to serialize properly.");
            errors.Add(1092, "LCProcMethod: NameGroups collection failed to serialize properly.");
            errors.Add(1093, "LCProcMethod: SystemSuitability object failed to serialize properly.");
            errors.Add(1094, "LCProcMethod: IntegrationParameters object failed to serialize properly.");
            errors.Add(1095, "Method Copy : can't copy from non-FAT projects into FAT projects. Please check the system policies.");
            errors.Add(1096, "Unable to unregister the Millennium Toolkit Extension type library!");
            errors.Add(1097, "RegSvr32 Error");
            errors.Add(1098, "ToolKit: Comments are required for this operation");
            errors.Add(1099, "ProtocolMethod: Duplicate test line description found, Every test line descriptions must be unique.");
            errors.Add(1100, "ProtocolTestLine: The selected test line already has data attached and therefore cannot be changed to a different test.");
            errors.Add(1101, "ProtocolMethod: This method has already been approved so no changes can be saved to it.");
            errors.Add(1102, "Instrument: Nodes Property Report cannot be retrieved");
            errors.Add(1103, "DBProject: The project does not exist in the database - See Message Board for more information.");
            errors.Add(1104, "DBProject: User does not have sufficient privilege to perform the requested action on project or sub-project, therefore can not operate on this project or any of its sub-projects - See Message Board for more information.");
            errors.Add(1105, "User: Cannot delete permanent user - See Message Board for more information.");
            errors.Add(1106, "DBProject: The requested action can not be performed on project because the project is in use (files being moved, etc.) or locked - See Message Board for more information.");
            errors.Add(1107, "DBProject: Unable to set lock on the project - See Message Board for more information.");
            errors.Add(1108, "User revalidation is required to complete this task.");
            errors.Add(1109, "WebService Enabled - ThisToolkit Function is not available.");
            errors.Add(1110, "Result Sign Off: The report method does not exist.");
            errors.Add(1111, "Result Sign Off: The report method does not allow sign off.");
            errors.Add(1112, "Result Sign Off: Data type invalid for sign off.");
            errors.Add(1113, "Result Sign Off: Some report ids are unusable, please see Message Center for details.");
            errors.Add(1114, "Result Sign Off: An error occurred while generating all reports, please see Message Center for more details.");
            errors.Add(1115, "Report Sign Off: There was an error generating the report, please see Message Center for more details.");
            errors.Add(1116, "Report Sign Off: Invalid sign off level.");
            errors.Add(1117, "Report Sign Off: Must specify a sign off reason.");
            errors.Add(1118, "Report Sign Off: Only user logged in can perform a sign off.");
            errors.Add(1119, "Report Sign Off: Sign off 1 must be performed before sign off 2.");
            errors.Add(1120, "Report Sign Off: Sign off 1 and 2 must be performed by different users.");
            errors.Add(1121, "Report Sign Off: User cannot sign off while logged into Empower on another computer.");
            errors.Add(1122, "Report Sign Off: This sign off reason has already been used.");
            errors.Add(1123, "Report Sign Off: User does not have a full name.");
            errors.Add(1124, "Report Sign Off: User has no sign off privileges.");
            errors.Add(1125, "Report Sign Off: User has not viewed all pages.");
            errors.Add(1126, "Report Sign Off: No Sign Off 1 Reason given before Sign Off 2.");
            errors.Add(1127, "Report Sign Off: The user does not have sufficient privileges to lock the channel after sign off. Therefore, the sign off will not be performed.");
            errors.Add(1128, "Report Sign Off: Could not perform Sign Off, please see Message Center for details.");
            errors.Add(1129, "Result Sign Off: Method cannot be used for sign off.");
            errors.Add(1130, "Result Sign Off: Selected ID's are invalid for sign off.");
            errors.Add(1131, "Report Sign Off: The Method has been edited or changes and cannot be used.");
            errors.Add(1132, "Report Sign Off: Could not store Sign Off Report to Database.");
            errors.Add(1133, "An Error has occurred - See Message Board for more information.");
            errors.Add(1134, "Project is Not a Full Audit Trail Project.");
            errors.Add(1135, "UserGroup - UserGroup Admin could not be Set");
            errors.Add(1136, "User - Entered a password that has already been used.");
            // This limit, fewer than 31 characters, matches the 30-character upper bound stated in
            // message 626 for user names. Both are only text here; nothing in this class enforces
            // either limit.
            errors.Add(1137, "User - Password must be less than 31 characters.");
            errors.Add(1138, "UserType - You can not delete a permanent user type.");
            // 1139 is the highest key and 512 the lowest. Any masked code above 1139 or below 512
            // has no entry and yields ex.Message.
            errors.Add(1139, "Sample Set Method: Failed to create sample set. There are not enough available well positions.");
            // This is the only assignment to the field. If any Add above had thrown, this line
            // would not run and type initialization would fail as a whole.
            ToolkitErrorStrings = errors;
        }

        /// <summary>
        /// Gets the message for an exception.
        /// </summary>
        /// <param name="ex">The exception to get a message for</param>
        /// <returns>
        /// if the exception is an Empower toolkit exception, the message for the error.
        /// Otherwise, the normal exception message
        /// </returns>
        public static string GetMessage(Exception ex)
        {
            // HResult is an int. Combining it with the long literal widens it with sign extension,
            // and the mask then clears every widened high bit, bit 31 and bit 18. The result lies
            // between 0 and 0x7FFBFFFF, so the cast back to int cannot overflow. Example: an
            // HResult of 0x80040200, negative as an int, becomes 0x00040200 once bit 31 is
            // cleared. Clearing bit 18 then gives 0x200, which is 512 and selects "There are no
            // IDS to be fetched.". A null ex throws NullReferenceException when HResult is read.
            var code = (int)(ex.HResult & 0x7FFBFFFFL);
            string message;
            // TryGetValue leaves message null on a miss, and the fallback assignment replaces that
            // null with ex.Message. The match uses every bit the mask keeps, not just the low
            // ones. For example, 0x800A0200 masks to 0x000A0200, which is 655872 and has no entry.
            // The exception's own Message is returned even though the low 16 bits equal 512.
            if (!ToolkitErrorStrings.TryGetValue(code, out message))
                message = ex.Message;
            // The value is either the stored text, unchanged, or ex.Message as the exception
            // supplies it.
            return message;
        }
    }
}
