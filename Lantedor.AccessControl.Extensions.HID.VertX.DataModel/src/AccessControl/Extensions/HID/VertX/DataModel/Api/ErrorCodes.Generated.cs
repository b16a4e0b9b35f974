namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api
{
	/// <summary>
	/// Error codes returned by the VertX API
	/// </summary>
	public enum VertXErrorCodes
	{
		/// <summary>
		/// Memory allocation error
		/// </summary>
		[ErrorDescription("Memory allocation error")]
		INSUFFICIENT_MEMORY = -100,

		/// <summary>
		/// LocalIO task not running
		/// </summary>
		[ErrorDescription("LocalIO task not running")]
		NO_LOCALIO = -101,

		/// <summary>
		/// rs485 task is not running
		/// </summary>
		[ErrorDescription("rs485 task is not running")]
		NO_RS485_TASK = -102,

		/// <summary>
		/// Process not running
		/// </summary>
		[ErrorDescription("Process not running")]
		PID_NOT_FOUND = -103,

		/// <summary>
		/// Argument was not as expected
		/// </summary>
		[ErrorDescription("Argument was not as expected")]
		ILLEGAL_ARGUMENT = -104,

		/// <summary>
		/// argument error at task startup
		/// </summary>
		[ErrorDescription("argument error at task startup")]
		USAGE_ARGS_ERROR = -105,

		/// <summary>
		/// invalid date and/or time
		/// </summary>
		[ErrorDescription("invalid date and/or time")]
		INVALID_DATE_TIME = -106,

		/// <summary>
		/// named pipe failure
		/// </summary>
		[ErrorDescription("named pipe failure")]
		NAMED_PIPE_FAILURE = -107,

		/// <summary>
		/// named pipe timeout
		/// </summary>
		[ErrorDescription("named pipe timeout")]
		NAMED_PIPE_TIMEOUT = -108,

		/// <summary>
		/// undefined named pipe descriptor
		/// </summary>
		[ErrorDescription("undefined named pipe descriptor")]
		UNDEFINED_PIPE_DESCRIPTOR = -109,

		/// <summary>
		/// error log failure
		/// </summary>
		[ErrorDescription("error log failure")]
		ERROR_LOG_FAILURE = -110,

		/// <summary>
		/// api command deprecated
		/// </summary>
		[ErrorDescription("api command deprecated")]
		DEPRECATED_COMMAND = -112,

		/// <summary>
		/// File not found (does not exist)
		/// </summary>
		[ErrorDescription("File not found (does not exist)")]
		FILE_NOT_FOUND = -300,

		/// <summary>
		/// error loading file
		/// </summary>
		[ErrorDescription("error loading file")]
		FILE_LOAD_ERROR = -301,

		/// <summary>
		/// error opening file
		/// </summary>
		[ErrorDescription("error opening file")]
		FILE_OPEN_ERROR = -302,

		/// <summary>
		/// error reading file
		/// </summary>
		[ErrorDescription("error reading file")]
		FILE_READ_ERROR = -303,

		/// <summary>
		/// error writing file
		/// </summary>
		[ErrorDescription("error writing file")]
		FILE_WRITE_ERROR = -304,

		/// <summary>
		/// error creating response object
		/// </summary>
		[ErrorDescription("error creating response object")]
		ERROR_CREATE_RESPONSE = -305,

		/// <summary>
		/// error opening/creating response pipe
		/// </summary>
		[ErrorDescription("error opening/creating response pipe")]
		ERROR_OPEN_RESPONSE_PIPE = -310,

		/// <summary>
		/// error reading from a response pipe
		/// </summary>
		[ErrorDescription("error reading from a response pipe")]
		ERROR_READ_RESPONSE_PIPE = -311,

		/// <summary>
		/// error opening CfgFile
		/// </summary>
		[ErrorDescription("error opening CfgFile")]
		ERROR_OPEN_CFGFILE = -313,

		/// <summary>
		/// error reading CfgFile
		/// </summary>
		[ErrorDescription("error reading CfgFile")]
		ERROR_READ_CFGFILE = -314,

		/// <summary>
		/// error opening InternalI
		/// </summary>
		[ErrorDescription("error opening InternalI")]
		ERROR_OPEN_INTERNALID = -316,

		/// <summary>
		/// error reading InternalID
		/// </summary>
		[ErrorDescription("error reading InternalID")]
		ERROR_READ_INTERNALID = -317,

		/// <summary>
		/// error opening TaskFile
		/// </summary>
		[ErrorDescription("error opening TaskFile")]
		ERROR_OPEN_TASKFILE = -319,

		/// <summary>
		/// error reading TaskFile
		/// </summary>
		[ErrorDescription("error reading TaskFile")]
		ERROR_READ_TASKFILE = -320,

		/// <summary>
		/// error opening localioeeprom
		/// </summary>
		[ErrorDescription("error opening localioeeprom")]
		ERROR_OPEN_LOCALIOEEPROM = -322,

		/// <summary>
		/// error reading localioeeprom
		/// </summary>
		[ErrorDescription("error reading localioeeprom")]
		ERROR_READ_LOCALIOEEPROM = -323,

		/// <summary>
		/// error writing localioeeprom
		/// </summary>
		[ErrorDescription("error writing localioeeprom")]
		ERROR_WRITE_LOCALIOEEPROM = -324,

		/// <summary>
		/// error open AccessLocs, InputLocs or OutputLocs file
		/// </summary>
		[ErrorDescription("error open AccessLocs, InputLocs or OutputLocs file")]
		ERROR_OPEN_LOCSFILE = -325,

		/// <summary>
		/// error reading AccessLocs
		/// </summary>
		[ErrorDescription("error reading AccessLocs")]
		ERROR_READ_LOCSFILE = -326,

		/// <summary>
		/// error opening Vx00 program hex file
		/// </summary>
		[ErrorDescription("error opening Vx00 program hex file")]
		ERROR_OPEN_VX00_PGM = -328,

		/// <summary>
		/// error reading Vx00 program hex fil
		/// </summary>
		[ErrorDescription("error reading Vx00 program hex fil")]
		ERROR_READ_VX00_PGM = -329,

		/// <summary>
		/// error reading Vx00 program hex file
		/// </summary>
		[ErrorDescription("error reading Vx00 program hex file")]
		ERROR_WRITE_VX00_PGM = -330,

		/// <summary>
		/// error opening Vx00 eeprom hex file
		/// </summary>
		[ErrorDescription("error opening Vx00 eeprom hex file")]
		ERROR_OPEN_VX00_EE = -331,

		/// <summary>
		/// error reading Vx00 eeprom hex file
		/// </summary>
		[ErrorDescription("error reading Vx00 eeprom hex file")]
		ERROR_READ_VX00_EE = -332,

		/// <summary>
		/// error writing Vx00 eeprom hex file
		/// </summary>
		[ErrorDescription("error writing Vx00 eeprom hex file")]
		ERROR_WRITE_VX00_EE = -333,

		/// <summary>
		/// error opening format eff file
		/// </summary>
		[ErrorDescription("error opening format eff file")]
		ERROR_OPEN_EFF = -334,

		/// <summary>
		/// error reading format eff file
		/// </summary>
		[ErrorDescription("error reading format eff file")]
		ERROR_READ_EFF = -335,

		/// <summary>
		/// error opening format cdf file
		/// </summary>
		[ErrorDescription("error opening format cdf file")]
		ERROR_OPEN_CDF = -337,

		/// <summary>
		/// error reading format cdf file
		/// </summary>
		[ErrorDescription("error reading format cdf file")]
		ERROR_READ_CDF = -338,

		/// <summary>
		/// error contacting Vx00
		/// </summary>
		[ErrorDescription("error contacting Vx00")]
		ERROR_PING_VX00 = -339,

		/// <summary>
		/// error opening access DB config file
		/// </summary>
		[ErrorDescription("error opening access DB config file")]
		ERROR_OPEN_ACCESSDB = -340,

		/// <summary>
		/// error reading access DB config file
		/// </summary>
		[ErrorDescription("error reading access DB config file")]
		ERROR_READ_ACCESSDB = -341,

		/// <summary>
		/// error writing access DB config file
		/// </summary>
		[ErrorDescription("error writing access DB config file")]
		ERROR_WRITE_ACCESSDB = -342,

		/// <summary>
		/// error opening access groups config file
		/// </summary>
		[ErrorDescription("error opening access groups config file")]
		ERROR_OPEN_ACCESSGRPS = -344,

		/// <summary>
		/// error reading access groups config file
		/// </summary>
		[ErrorDescription("error reading access groups config file")]
		ERROR_READ_ACCESSGRPS = -345,

		/// <summary>
		/// error opening card sets config file
		/// </summary>
		[ErrorDescription("error opening card sets config file")]
		ERROR_OPEN_CARDSETS = -347,

		/// <summary>
		/// error reading card sets config file
		/// </summary>
		[ErrorDescription("error reading card sets config file")]
		ERROR_READ_CARDSETS = -348,

		/// <summary>
		/// error opening comm cfg config file
		/// </summary>
		[ErrorDescription("error opening comm cfg config file")]
		ERROR_OPEN_COMMCFG = -350,

		/// <summary>
		/// error reading comm cfg config file
		/// </summary>
		[ErrorDescription("error reading comm cfg config file")]
		ERROR_READ_COMMCFG = -351,

		/// <summary>
		/// error opening comm hosts config file
		/// </summary>
		[ErrorDescription("error opening comm hosts config file")]
		ERROR_OPEN_COMMHOSTS = -352,

		/// <summary>
		/// error reading comm hosts config file
		/// </summary>
		[ErrorDescription("error reading comm hosts config file")]
		ERROR_READ_COMMHOSTS = -353,

		/// <summary>
		/// error opening door groups config file
		/// </summary>
		[ErrorDescription("error opening door groups config file")]
		ERROR_OPEN_DOORGRPS = -355,

		/// <summary>
		/// error reading door groups config file
		/// </summary>
		[ErrorDescription("error reading door groups config file")]
		ERROR_READ_DOORGRPS = -356,

		/// <summary>
		/// error opening door priority cfg file
		/// </summary>
		[ErrorDescription("error opening door priority cfg file")]
		ERROR_OPEN_DOORPRIORITY = -358,

		/// <summary>
		/// error reading door priority cfg file
		/// </summary>
		[ErrorDescription("error reading door priority cfg file")]
		ERROR_READ_DOORPRIORITY = -359,

		/// <summary>
		/// error opening elevator config file
		/// </summary>
		[ErrorDescription("error opening elevator config file")]
		ERROR_OPEN_ELEVATOR = -361,

		/// <summary>
		/// error reading elevator config file
		/// </summary>
		[ErrorDescription("error reading elevator config file")]
		ERROR_READ_ELEVATOR = -362,

		/// <summary>
		/// error opening event log config file
		/// </summary>
		[ErrorDescription("error opening event log config file")]
		ERROR_OPEN_EVENTLOG = -364,

		/// <summary>
		/// error reading event log config file
		/// </summary>
		[ErrorDescription("error reading event log config file")]
		ERROR_READ_EVENTLOG = -365,

		/// <summary>
		/// error opening event msg config file
		/// </summary>
		[ErrorDescription("error opening event msg config file")]
		ERROR_OPEN_EVENTMSG = -367,

		/// <summary>
		/// error reading event msg config file
		/// </summary>
		[ErrorDescription("error reading event msg config file")]
		ERROR_READ_EVENTMSG = -368,

		/// <summary>
		/// error opening formats config file
		/// </summary>
		[ErrorDescription("error opening formats config file")]
		ERROR_OPEN_FORMATS = -370,

		/// <summary>
		/// error reading formats config file
		/// </summary>
		[ErrorDescription("error reading formats config file")]
		ERROR_READ_FORMATS = -371,

		/// <summary>
		/// error opening heartbeat config file
		/// </summary>
		[ErrorDescription("error opening heartbeat config file")]
		ERROR_OPEN_HEARTBEAT = -373,

		/// <summary>
		/// error reading heartbeat config file
		/// </summary>
		[ErrorDescription("error reading heartbeat config file")]
		ERROR_READ_HEARTBEAT = -374,

		/// <summary>
		/// error opening here i am config file
		/// </summary>
		[ErrorDescription("error opening here i am config file")]
		ERROR_OPEN_HEREIAM = -376,

		/// <summary>
		/// error reading here i am config file
		/// </summary>
		[ErrorDescription("error reading here i am config file")]
		ERROR_READ_HEREIAM = -377,

		/// <summary>
		/// error opening holidays config file
		/// </summary>
		[ErrorDescription("error opening holidays config file")]
		ERROR_OPEN_HOLIDAYS = -379,

		/// <summary>
		/// error reading holidays config file
		/// </summary>
		[ErrorDescription("error reading holidays config file")]
		ERROR_READ_HOLIDAYS = -380,

		/// <summary>
		/// error opening ident DB config file
		/// </summary>
		[ErrorDescription("error opening ident DB config file")]
		ERROR_OPEN_IDENTDB = -382,

		/// <summary>
		/// error reading ident DB config file
		/// </summary>
		[ErrorDescription("error reading ident DB config file")]
		ERROR_READ_IDENTDB = -383,

		/// <summary>
		/// error writing ident DB config file
		/// </summary>
		[ErrorDescription("error writing ident DB config file")]
		ERROR_WRITE_IDENTDB = -385,

		/// <summary>
		/// error opening interface boards cfg file
		/// </summary>
		[ErrorDescription("error opening interface boards cfg file")]
		ERROR_OPEN_IBOARDS = -386,

		/// <summary>
		/// error reading interface boards cfg file
		/// </summary>
		[ErrorDescription("error reading interface boards cfg file")]
		ERROR_READ_IBOARDS = -387,

		/// <summary>
		/// error opening interface types cfg file
		/// </summary>
		[ErrorDescription("error opening interface types cfg file")]
		ERROR_OPEN_ITYPES = -389,

		/// <summary>
		/// error reading interface types cfg file
		/// </summary>
		[ErrorDescription("error reading interface types cfg file")]
		ERROR_READ_ITYPES = -390,

		/// <summary>
		/// error opening iolinker rules cfg file
		/// </summary>
		[ErrorDescription("error opening iolinker rules cfg file")]
		ERROR_OPEN_IOLINKER = -392,

		/// <summary>
		/// error reading iolinker rules cfg file
		/// </summary>
		[ErrorDescription("error reading iolinker rules cfg file")]
		ERROR_READ_IOLINKER = -393,

		/// <summary>
		/// error opening key pad config file
		/// </summary>
		[ErrorDescription("error opening key pad config file")]
		ERROR_OPEN_KEYPAD = -395,

		/// <summary>
		/// error reading key pad config file
		/// </summary>
		[ErrorDescription("error reading key pad config file")]
		ERROR_READ_KEYPAD = -396,

		/// <summary>
		/// error opening msg priority cfg file
		/// </summary>
		[ErrorDescription("error opening msg priority cfg file")]
		ERROR_OPEN_MSGPRIORITY = -398,

		/// <summary>
		/// error reading msg priority cfg file
		/// </summary>
		[ErrorDescription("error reading msg priority cfg file")]
		ERROR_READ_MSGPRIORITY = -399,

		/// <summary>
		/// error opening output groups cfg file
		/// </summary>
		[ErrorDescription("error opening output groups cfg file")]
		ERROR_OPEN_OUTPUTGRPS = -401,

		/// <summary>
		/// error reading output groups cfg file
		/// </summary>
		[ErrorDescription("error reading output groups cfg file")]
		ERROR_READ_OUTPUTGRPS = -402,

		/// <summary>
		/// error opening pin readers config file
		/// </summary>
		[ErrorDescription("error opening pin readers config file")]
		ERROR_OPEN_PINREADERS = -404,

		/// <summary>
		/// error reading pin readers config file
		/// </summary>
		[ErrorDescription("error reading pin readers config file")]
		ERROR_READ_PINREADERS = -405,

		/// <summary>
		/// error opening PTP adjacent readers
		/// </summary>
		[ErrorDescription("error opening PTP adjacent readers")]
		ERROR_OPEN_PTPADJREADERS = -407,

		/// <summary>
		/// error reading PTP adjacent readers
		/// </summary>
		[ErrorDescription("error reading PTP adjacent readers")]
		ERROR_READ_PTPADJREADERS = -408,

		/// <summary>
		/// error opening PTP gateways config file
		/// </summary>
		[ErrorDescription("error opening PTP gateways config file")]
		ERROR_OPEN_PTPGATEWAYS = -410,

		/// <summary>
		/// error reading PTP gateways config file
		/// </summary>
		[ErrorDescription("error reading PTP gateways config file")]
		ERROR_READ_PTPGATEWAYS = -411,

		/// <summary>
		/// error opening readers config file
		/// </summary>
		[ErrorDescription("error opening readers config file")]
		ERROR_OPEN_READERS = -413,

		/// <summary>
		/// error reading readers config file
		/// </summary>
		[ErrorDescription("error reading readers config file")]
		ERROR_READ_READERS = -414,

		/// <summary>
		/// error opening rs485 params config file
		/// </summary>
		[ErrorDescription("error opening rs485 params config file")]
		ERROR_OPEN_RS485PARAMS = -416,

		/// <summary>
		/// error reading rs485 params config file
		/// </summary>
		[ErrorDescription("error reading rs485 params config file")]
		ERROR_READ_RS485PARAMS = -417,

		/// <summary>
		/// error opening saved outputs cfg file
		/// </summary>
		[ErrorDescription("error opening saved outputs cfg file")]
		ERROR_OPEN_SAVEDOUTPUTS = -419,

		/// <summary>
		/// error reading saved outputs cfg file
		/// </summary>
		[ErrorDescription("error reading saved outputs cfg file")]
		ERROR_READ_SAVEDOUTPUTS = -420,

		/// <summary>
		/// error opening schedules config file
		/// </summary>
		[ErrorDescription("error opening schedules config file")]
		ERROR_OPEN_SCHEDULES = -422,

		/// <summary>
		/// error reading schedules config file
		/// </summary>
		[ErrorDescription("error reading schedules config file")]
		ERROR_READ_SCHEDULES = -423,

		/// <summary>
		/// error opening watchdog config file
		/// </summary>
		[ErrorDescription("error opening watchdog config file")]
		ERROR_OPEN_WATCHDOG = -425,

		/// <summary>
		/// error reading watchdog config file
		/// </summary>
		[ErrorDescription("error reading watchdog config file")]
		ERROR_READ_WATCHDOG = -426,

		/// <summary>
		/// error opening timezone file
		/// </summary>
		[ErrorDescription("error opening timezone file")]
		ERROR_OPEN_TIMEZONE = -428,

		/// <summary>
		/// error reading timezone file
		/// </summary>
		[ErrorDescription("error reading timezone file")]
		ERROR_READ_TIMEZONE = -429,

		/// <summary>
		/// error writing timezone file
		/// </summary>
		[ErrorDescription("error writing timezone file")]
		ERROR_WRITE_TIMEZONE = -430,

		/// <summary>
		/// error opening format vff file
		/// </summary>
		[ErrorDescription("error opening format vff file")]
		ERROR_OPEN_VFF = -434,

		/// <summary>
		/// error reading format vff file
		/// </summary>
		[ErrorDescription("error reading format vff file")]
		ERROR_READ_VFF = -435,

		/// <summary>
		/// unpaired 'o' line
		/// </summary>
		[ErrorDescription("unpaired 'o' line")]
		UNPAIRED_O_LINE = -500,

		/// <summary>
		/// error opening input cards
		/// </summary>
		[ErrorDescription("error opening input cards")]
		ERROR_OPEN_INPUT_CARDS = -501,

		/// <summary>
		/// error reading input cards
		/// </summary>
		[ErrorDescription("error reading input cards")]
		ERROR_READ_INPUT_CARDS = -502,

		/// <summary>
		/// invalid input cards line
		/// </summary>
		[ErrorDescription("invalid input cards line")]
		INVALID_INPUT_CARDS_LINE = -503,

		/// <summary>
		/// card config error
		/// </summary>
		[ErrorDescription("card config error")]
		ERROR_CARD_CONFIG = -504,

		/// <summary>
		/// format config error
		/// </summary>
		[ErrorDescription("format config error")]
		ERROR_FORMAT_CONFIG = -505,

		/// <summary>
		/// card number not supported by format
		/// </summary>
		[ErrorDescription("card number not supported by format")]
		CARD_NUMBER_MISMATCH = -506,

		/// <summary>
		/// invalid multi cards line
		/// </summary>
		[ErrorDescription("invalid multi cards line")]
		INVALID_MULTI_CARDS_LINE = -507,

		/// <summary>
		/// invalid fields line
		/// </summary>
		[ErrorDescription("invalid fields line")]
		INVALID_FIELDS_LINE = -508,

		/// <summary>
		/// error creating log file
		/// </summary>
		[ErrorDescription("error creating log file")]
		ERROR_CREATE_LOG_FILE = -509,

		/// <summary>
		/// input cards config error
		/// </summary>
		[ErrorDescription("input cards config error")]
		ERROR_INPUT_CARDS_CONFIG = -510,

		/// <summary>
		/// invalid parameter
		/// </summary>
		[ErrorDescription("invalid parameter")]
		INVALID_PARAMETER = -511,

		/// <summary>
		/// cardset config error
		/// </summary>
		[ErrorDescription("cardset config error")]
		ERROR_CARDSET_CONFIG = -512,

		/// <summary>
		/// error opening output cards
		/// </summary>
		[ErrorDescription("error opening output cards")]
		ERROR_OPEN_OUTPUT_CARDS = -513,

		/// <summary>
		/// card set info invalid
		/// </summary>
		[ErrorDescription("card set info invalid")]
		INVALID_CARDSET_INFO = -514,

		/// <summary>
		/// Lookup of unique ID found a dup
		/// </summary>
		[ErrorDescription("Lookup of unique ID found a dup")]
		DUPLICATE_UNIQUE_ID = -1001,

		/// <summary>
		/// Failed to open/read ident database
		/// </summary>
		[ErrorDescription("Failed to open/read ident database")]
		ERROR_READING_DATAFILE = -1002,

		/// <summary>
		/// Non= -numeric/hex data in card number
		/// </summary>
		[ErrorDescription("Non= -numeric/hex data in card number")]
		ILLEGAL_CARD_NUMBER = -1003,

		/// <summary>
		/// Non= -numeric data in pin code
		/// </summary>
		[ErrorDescription("Non= -numeric data in pin code")]
		ILLEGAL_PIN_CODE = -1004,

		/// <summary>
		/// Both card and pin undefined
		/// </summary>
		[ErrorDescription("Both card and pin undefined")]
		UNDEFINED_CARD_AND_PIN = -1005,

		/// <summary>
		/// Card set undefined or no format
		/// </summary>
		[ErrorDescription("Card set undefined or no format")]
		UNDEFINED_CARD_SET = -1006,

		/// <summary>
		/// Referenced a non= -existent format
		/// </summary>
		[ErrorDescription("Referenced a non= -existent format")]
		UNDEFINED_FORMAT = -1007,

		/// <summary>
		/// Lookup of unique ID failed
		/// </summary>
		[ErrorDescription("Lookup of unique ID failed")]
		UNIQUE_ID_NOT_FOUND = -1008,

		/// <summary>
		/// Request was neither add/mod/del/undel
		/// </summary>
		[ErrorDescription("Request was neither add/mod/del/undel")]
		UNKNOWN_ACTION_REQUEST = -1009,

		/// <summary>
		/// Specified card number was empty
		/// </summary>
		[ErrorDescription("Specified card number was empty")]
		ZERO_LENGTH_CARD_NUMBER = -1010,

		/// <summary>
		/// duplicate card number found
		/// </summary>
		[ErrorDescription("duplicate card number found")]
		DUPLICATE_CARD_NUMBER = -1011,

		/// <summary>
		/// duplicate ident pin code found
		/// </summary>
		[ErrorDescription("duplicate ident pin code found")]
		DUPLICATE_IDENT_PIN_CODE = -1012,

		/// <summary>
		/// invalid unique id (negative or 0)
		/// </summary>
		[ErrorDescription("invalid unique id (negative or 0)")]
		INVALID_UNIQUE_ID = -1013,

		/// <summary>
		/// error add/modify ident DB record
		/// </summary>
		[ErrorDescription("error add/modify ident DB record")]
		ERROR_ADD_IDENT_RECORD = -1014,

		/// <summary>
		/// error setting the pin/card record of a card or pin record
		/// </summary>
		[ErrorDescription("error setting the pin/card record of a card or pin record")]
		ERROR_SET_CARD_OR_PIN_RECORD = -1015,

		/// <summary>
		/// ident DB record not found
		/// </summary>
		[ErrorDescription("ident DB record not found")]
		IDENT_RECORD_NOT_FOUND = -1016,

		/// <summary>
		/// //record has inconsistent delete status
		/// </summary>
		[ErrorDescription("//record has inconsistent delete status")]
		INCONSISTENT_IDENT_DELETE = -1017,

		/// <summary>
		/// record has incorrect card set ID
		/// </summary>
		[ErrorDescription("record has incorrect card set ID")]
		INCORRECT_CARD_SET_ID = -1018,

		/// <summary>
		/// card or pin have different unique id
		/// </summary>
		[ErrorDescription("card or pin have different unique id")]
		IDENT_ASSERTION_FAILURE = -1019,

		/// <summary>
		/// new changeover DB not found
		/// </summary>
		[ErrorDescription("new changeover DB not found")]
		NO_NEW_IDENT_DATABASE = -1020,

		/// <summary>
		/// error deleting old changeover DB
		/// </summary>
		[ErrorDescription("error deleting old changeover DB")]
		ERROR_DELETE_OLD_IDENTDB = -1021,

		/// <summary>
		/// error renaming changeover DB to old
		/// </summary>
		[ErrorDescription("error renaming changeover DB to old")]
		ERROR_RENAME_NEW_IDENTDB = -1022,

		/// <summary>
		/// error loading new ident DB
		/// </summary>
		[ErrorDescription("error loading new ident DB")]
		ERROR_LOAD_NEW_IDENTDB = -1023,

		/// <summary>
		/// No valid Ident pre-index
		/// </summary>
		[ErrorDescription("No valid Ident pre-index")]
		ERROR_NO_VALID_IDENT_PRE_INDEX = -1024,

		/// <summary>
		/// Valid Ident pre-index pending
		/// </summary>
		[ErrorDescription("Valid Ident pre-index pending")]
		ERROR_VALID_IDENT_PRE_INDEX_PENDING = -1026,

		/// <summary>
		/// changeover failure to build new index
		/// </summary>
		[ErrorDescription("changeover failure to build new index")]
		FAILURE_BUILDING_INDEX = -1100,

		/// <summary>
		/// new file for changeover is bad
		/// </summary>
		[ErrorDescription("new file for changeover is bad")]
		INVALID_NEW_ACCESS_FILE = -1101,

		/// <summary>
		/// access DB was not created
		/// </summary>
		[ErrorDescription("access DB was not created")]
		NO_ACCESS_DATABASE = -1102,

		/// <summary>
		/// new changeover DB not found
		/// </summary>
		[ErrorDescription("new changeover DB not found")]
		NO_NEW_ACCESS_DATABASE = -1103,

		/// <summary>
		/// specified cardholder not in database
		/// </summary>
		[ErrorDescription("specified cardholder not in database")]
		CARDHOLDER_NOT_FOUND = -1104,

		/// <summary>
		/// record not found in access DB
		/// </summary>
		[ErrorDescription("record not found in access DB")]
		ACCESSDB_RECORD_NOT_FOUND = -1105,

		/// <summary>
		/// lookup of unique ID failed
		/// </summary>
		[ErrorDescription("lookup of unique ID failed")]
		NO_INDEX_FOR_UNIQUE_ID = -1108,

		/// <summary>
		/// record does not contain correct ID
		/// </summary>
		[ErrorDescription("record does not contain correct ID")]
		ACCESS_ASSERTION_ERROR = -1109,

		/// <summary>
		/// error with access DB
		/// </summary>
		[ErrorDescription("error with access DB")]
		ACCESSDB_ERROR = -1110,

		/// <summary>
		/// error getting access controller
		/// </summary>
		[ErrorDescription("error getting access controller")]
		ACCESS_CONTROL_ERROR = -1111,

		/// <summary>
		/// error deleting old changeover DB
		/// </summary>
		[ErrorDescription("error deleting old changeover DB")]
		ERROR_DELETE_OLD_ACCESSDB = -1112,

		/// <summary>
		/// error renaming changeover DB to old
		/// </summary>
		[ErrorDescription("error renaming changeover DB to old")]
		ERROR_RENAME_NEW_ACCESSDB = -1113,

		/// <summary>
		/// error loading new access DB
		/// </summary>
		[ErrorDescription("error loading new access DB")]
		ERROR_LOAD_NEW_ACCESSDB = -1114,

		/// <summary>
		/// no valid access pre-index occurred
		/// </summary>
		[ErrorDescription("no valid access pre-index occurred")]
		ERROR_NO_VALID_ACCESS_PRE_INDEX = -1115,

		/// <summary>
		/// error opening event log
		/// </summary>
		[ErrorDescription("error opening event log")]
		ERROR_OPEN_EVENT_LOG = -1200,

		/// <summary>
		/// error init/create log in sram
		/// </summary>
		[ErrorDescription("error init/create log in sram")]
		ERROR_INIT_SRAM = -1201,

		/// <summary>
		/// error init/create log in flash
		/// </summary>
		[ErrorDescription("error init/create log in flash")]
		ERROR_INIT_FLASH = -1202,

		/// <summary>
		/// error reading event log
		/// </summary>
		[ErrorDescription("error reading event log")]
		ERROR_READ_EVENT_LOG = -1203,

		/// <summary>
		/// error writing event log
		/// </summary>
		[ErrorDescription("error writing event log")]
		ERROR_WRITE_EVENT_LOG = -1204,

		/// <summary>
		/// invalid message type
		/// </summary>
		[ErrorDescription("invalid message type")]
		INVALID_MESSAGE_TYPE = -1205,

		/// <summary>
		/// unable to process upload request
		/// </summary>
		[ErrorDescription("unable to process upload request")]
		UNABLE_TO_PROCESS_REQ = -1206,

		/// <summary>
		/// Attempt read of undefined logical
		/// </summary>
		[ErrorDescription("Attempt read of undefined logical")]
		LOGICAL_UNDEFINED = -1300,

		/// <summary>
		/// Logical variable has no value yet
		/// </summary>
		[ErrorDescription("Logical variable has no value yet")]
		LOGICAL_UNDETERMINED = -1301,

		/// <summary>
		/// Incoming message had insuffient args
		/// </summary>
		[ErrorDescription("Incoming message had insuffient args")]
		ARGUMENT_COUNT = -1400,

		/// <summary>
		/// getcardrecord() rtned too few fields
		/// </summary>
		[ErrorDescription("getcardrecord() rtned too few fields")]
		BAD_CARD_RECORD = -1401,

		/// <summary>
		/// Failed set permissions on file
		/// </summary>
		[ErrorDescription("Failed set permissions on file")]
		ERROR_SETTING_PERMISSIONS = -1403,

		/// <summary>
		/// Filepath exceeds 250 characters
		/// </summary>
		[ErrorDescription("Filepath exceeds 250 characters")]
		FILEPATH_TOO_LONG = -1404,

		/// <summary>
		/// no file transfer in process
		/// </summary>
		[ErrorDescription("no file transfer in process")]
		NO_TRANSFER_IN_PROCESS = -1406,

		/// <summary>
		/// Another file transfer is in process
		/// </summary>
		[ErrorDescription("Another file transfer is in process")]
		TRANSFER_IN_PROCESS = -1407,

		/// <summary>
		/// Invalid comm header from host
		/// </summary>
		[ErrorDescription("Invalid comm header from host")]
		INVALID_COMM_HEADER = -1408,

		/// <summary>
		/// error creating temp file
		/// </summary>
		[ErrorDescription("error creating temp file")]
		ERROR_CREATE_TEMP_FILE = -1409,

		/// <summary>
		/// error renaming temp file
		/// </summary>
		[ErrorDescription("error renaming temp file")]
		RENAME_FILE_ERROR = -1410,

		/// <summary>
		/// Not connected to host
		/// </summary>
		[ErrorDescription("Not connected to host")]
		ERROR_NOT_CONNECT_HOST = -1411,

		/// <summary>
		/// Problem parsing msg for forwarding
		/// </summary>
		[ErrorDescription("Problem parsing msg for forwarding")]
		ERROR_MALFORMED_MESSAGE = -1412,

		/// <summary>
		/// No saved outputs for interface
		/// </summary>
		[ErrorDescription("No saved outputs for interface")]
		SAVED_OUTPUTS_NOT_FOUND = -1500,

		/// <summary>
		/// Interface board not configured
		/// </summary>
		[ErrorDescription("Interface board not configured")]
		INTERFACE_NOT_CONFIGURED = -1501,

		/// <summary>
		/// Interface board not found
		/// </summary>
		[ErrorDescription("Interface board not found")]
		INTERFACE_NOT_FOUND = -1502,

		/// <summary>
		/// rs485 not running (chain 0/1)
		/// </summary>
		[ErrorDescription("rs485 not running (chain 0/1)")]
		RS485_TASK_NOT_RUNNING = -1503,

		/// <summary>
		/// rs485 received no rsp from vx00
		/// </summary>
		[ErrorDescription("rs485 received no rsp from vx00")]
		NO_ACK_FROM_INTERFACE = -1504,

		/// <summary>
		/// rs485 received bad read from vx00
		/// </summary>
		[ErrorDescription("rs485 received bad read from vx00")]
		Vx00_BAD_READ = -1505,

		/// <summary>
		/// vx00 is not configured
		/// </summary>
		[ErrorDescription("vx00 is not configured")]
		Vx00_NOT_CONFIGURED = -1506,

		/// <summary>
		/// vx00 is offline
		/// </summary>
		[ErrorDescription("vx00 is offline")]
		Vx00_OFFLINE = -1507,

		/// <summary>
		/// attempt to read A/D value failed
		/// </summary>
		[ErrorDescription("attempt to read A/D value failed")]
		FAILED_A2D_READ = -1508,

		/// <summary>
		/// vx00 did not return a description
		/// </summary>
		[ErrorDescription("vx00 did not return a description")]
		FAILED_VX00_DESCRIPTION = -1509,

		/// <summary>
		/// Vx00 type is not known
		/// </summary>
		[ErrorDescription("Vx00 type is not known")]
		UNKNOWN_INTERFACE_TYPE = -1510,

		/// <summary>
		/// vx00 interface no is invalid
		/// </summary>
		[ErrorDescription("vx00 interface no is invalid")]
		INVALID_INTERFACE_NO = -1511,

		/// <summary>
		/// task undefined
		/// </summary>
		[ErrorDescription("task undefined")]
		UNDEFINED_TASK = -1600,

		/// <summary>
		/// no timer expired
		/// </summary>
		[ErrorDescription("no timer expired")]
		NO_TIMER_EXPIRED = -1601,

		/// <summary>
		/// mktime conversion error
		/// </summary>
		[ErrorDescription("mktime conversion error")]
		MKTIME_ERROR = -1602,

		/// <summary>
		/// gmtime conversion error
		/// </summary>
		[ErrorDescription("gmtime conversion error")]
		GMTIME_ERROR = -1603,

		/// <summary>
		/// localtime conversion error
		/// </summary>
		[ErrorDescription("localtime conversion error")]
		LOCALTIME_ERROR = -1604,

		/// <summary>
		/// error opening real time clock
		/// </summary>
		[ErrorDescription("error opening real time clock")]
		ERROR_OPEN_RTC = -1605,

		/// <summary>
		/// error reading real time clock
		/// </summary>
		[ErrorDescription("error reading real time clock")]
		ERROR_READ_RTC = -1606,

		/// <summary>
		/// error writing real time clock
		/// </summary>
		[ErrorDescription("error writing real time clock")]
		ERROR_WRITE_RTC = -1607,

		/// <summary>
		/// Failed to send message 
		/// </summary>
		[ErrorDescription("Failed to send message ")]
		SEND_TASK_ERROR = -1800,

		/// <summary>
		/// error opening a directory
		/// </summary>
		[ErrorDescription("error opening a directory")]
		CGI_FAILED_DIRECTORY = -2000,

		/// <summary>
		/// error opening display string file
		/// </summary>
		[ErrorDescription("error opening display string file")]
		CGI_FILE_OPEN_ERROR = -2001,

		/// <summary>
		/// error parsing configuration line
		/// </summary>
		[ErrorDescription("error parsing configuration line")]
		CGI_HEADER_ERROR = -2002,

		/// <summary>
		/// error creating a display string
		/// </summary>
		[ErrorDescription("error creating a display string")]
		CGI_DISPLAY_STRING_ERROR = -2003,

		/// <summary>
		/// reqd params missing in URL
		/// </summary>
		[ErrorDescription("reqd params missing in URL")]
		CGI_URL_PARAMS_ERROR = -2004,
	}
}
