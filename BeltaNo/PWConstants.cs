using System;
using System.Runtime.InteropServices;

namespace BeltaNo
{
    public partial class PWConstants
    {
        /// <summary>
        /// These are dialog result codes 0 to 7 held as IntPtr, so they compare directly with
        /// pointer-sized results. IDOK through IDNO follow the usual Win32 numbering, and IDNONE is
        /// 0. IntPtr == compares the numeric value.
        /// </summary>
        public static IntPtr IDNONE = new IntPtr(0),
            IDOK = new IntPtr(1),
            IDCANCEL = new IntPtr(2),
            IDABORT = new IntPtr(3),
            IDRETRY = new IntPtr(4),
            IDIGNORE = new IntPtr(5),
            IDYES = new IntPtr(6),
            IDNO = new IntPtr(7);

        #region AADmsAuxiliaries.h

        /// <summary>
        /// This is zero, so OR-ing it into another flag value changes nothing.
        /// </summary>
        public const uint AAMODULE_ALL = 0;

        public const uint AALOGIN_HIDESCHEMA = 0x00000001;
        public const uint AALOGIN_NO_DS_SELECT = 0x00000002;
        public const uint AALOGIN_PASSWD_NOT_REQUIRED = 0x00000004;
        public const uint AALOGIN_NO_EDIT = 0x00000008;
        public const uint AALOGIN_NO_ICON = 0x00000010;
        public const uint AALOGIN_SILENT = 0x00000020;
        public const uint AALOGIN_PASSWD_DONT_ASK_VERIFY = 0x00000040;
        public const uint AALOGIN_NO_WORKING_DIR_PRECREATE = 0x00000080;
        public const uint AALOGIN_REUSE_SESSION = 0x00000100;
        public const uint AALOGIN_NO_USER_CHANGE = 0x00000200;
        /// <summary>
        /// The three authentication modes are whole values, not bits. They belong in the field
        /// selected by AALOGIN_AUTH_MODE_MASK after a left shift by AALOGIN_AUTH_MODE_BIT_OFFSET.
        /// For example, Windows mode is 2 &lt;&lt; 12 = 0x2000 and STS is 3 &lt;&lt; 12 = 0x3000.
        /// OR-ed in unshifted, they would instead set AALOGIN_HIDESCHEMA (0x1) or
        /// AALOGIN_NO_DS_SELECT (0x2).
        /// </summary>
        public const uint AALOGIN_AUTH_MODE_NATIVE = 0x00000001;
        public const uint AALOGIN_AUTH_MODE_WINDOWS = 0x00000002;
        public const uint AALOGIN_AUTH_MODE_STS = 0x00000003;
        /// <summary>
        /// This is three bits, 0x7000 = 0b111 &lt;&lt; 12, so the field holds 0 to 7 while only 1
        /// to 3 are named. Read it back with (flags &amp; AALOGIN_AUTH_MODE_MASK) &gt;&gt; 12. A
        /// result of 0 matches none of the defined modes.
        /// </summary>
        public const uint AALOGIN_AUTH_MODE_MASK = 0x00007000;
        /// <summary>
        /// This must equal the position of the lowest bit of AALOGIN_AUTH_MODE_MASK. Otherwise a
        /// shifted mode lands outside the mask.
        /// </summary>
        public const uint AALOGIN_AUTH_MODE_BIT_OFFSET = 12;
        /// <summary>
        /// AALOGIN_ADMINISTRATIVE (0x00010000) and AALOGIN_ADMIN (0x02000000) are different bits;
        /// setting one does not set the other.
        /// </summary>
        public const uint AALOGIN_ADMINISTRATIVE = 0x00010000;
        public const uint AALOGIN_HIDE_SSO_GROUP = 0x00020000;
        public const uint AALOGIN_FILTER_DATASOURCE_LIST = 0x00040000;
        public const uint AALOGIN_NO_AUTOLOGIN = 0x00080000;
        public const uint AALOGIN_INFO_ACTIVATE = 0x01000000;
        public const uint AALOGIN_ADMIN = 0x02000000;
        public const uint AALOGIN_PASSWD_DONT_VERIFY = 0x04000000;
        public const uint AALOGIN_NO_WORKING_DIR_VERIFY = 0x08000000;
        public const uint AALOGIN_DATASOURCE_AS_SERVER = 0x10000000;

        public const int AADMS_MGRTYPE_USER = 1;
        public const int AADMS_MGRTYPE_GROUP = 2;
        public const int AADMS_MGRTYPE_USERLIST = 3;
        public const int AADMS_MGRTYPE_ALLUSERS = 4;

        /// <summary>
        /// This is zero, so (mask &amp; AADMS_ACCESS_NONE) is always 0. Test for "no access" with
        /// == instead.
        /// </summary>
        public const int AADMS_ACCESS_NONE = 0x0000;
        public const int AADMS_ACCESS_CNTRL = 0x0001;
        public const int AADMS_ACCESS_WRITE = 0x0002;
        public const int AADMS_ACCESS_READ = 0x0004;
        public const int AADMS_ACCESS_FWRITE = 0x0008;
        public const int AADMS_ACCESS_FREAD = 0x0010;
        public const int AADMS_ACCESS_CREATE = 0x0020;
        public const int AADMS_ACCESS_DELETE = 0x0040;
        public const int AADMS_ACCESS_FREE = 0x0080;
        public const int AADMS_ACCESS_CWST = 0x0100;
        public const int AADMS_ACCESS_OWNER = 0x0200;
        /// <summary>
        /// This sets all sixteen low bits, including bits with no named right. It is not the OR of
        /// the named rights, which would be 0x03FF.
        /// </summary>
        public const int AADMS_ACCESS_FULL = 0xFFFF;
        /// <summary>
        /// 0x017e is WRITE 0x2 + READ 0x4 + FWRITE 0x8 + FREAD 0x10 + CREATE 0x20 + DELETE 0x40 +
        /// CWST 0x100 = 382. If a right is added or renumbered, this sum has to be recomputed by
        /// hand.
        /// </summary>
        public const int AADMS_ACCESS_DEFAULT = 0x017e; // !CNTRL, !FREE, !OWNER

        public const int AADMSAOTYPE_USRIGNORES_ACCESSCTRL = 0;
        public const int AADMSAOTYPE_ENV_PROJ = 1;
        public const int AADMSAOTYPE_PROJECT = 2;
        public const int AADMSAOTYPE_ENV_DOC = 3;
        public const int AADMSAOTYPE_DOCUMENT = 4;
        public const int AADMSAOTYPE_ODS_COMPONENT = 5;
        public const int AADMSAOTYPE_ADMIN_CONTROL = 6;      // Unsupported!
        public const int AADMSAOTYPE_GROUP = 7;
        public const int AADMSAOTYPE_USERLIST = 8;
        public const int AADMSAOTYPE_TRANSMITTAL = 9;

        public const int ACL_CARRIER_INVALID = 0;
        public const int ACL_CARRIER_DOCUMENT = 1;
        public const int ACL_CARRIER_FOLDER = 2;
        public const int ACL_CARRIER_ENVIRONMENT = 3;
        public const int ACL_CARRIER_DATASOURCE = 4;
        public const int ACL_CARRIER_WORKFLOW = 5;
        public const int ACL_CARRIER_WFL_STATE = 6;
        public const int ACL_CARRIER_GLOBAL = 7;
        public const int ACL_CARRIER_GRANULAR_SECURITY = 8;
        public const int ACL_CARRIER_GROUP = 9;
        public const int ACL_CARRIER_USER_LIST = 10;

        public const int SUBITEM_ACCESS_UNCHANGED = 0;
        /// <summary>
        /// These are whole values (14 is 0b1110, 15 is 0b1111) and differ only in the lowest bit.
        /// Compare them for equality rather than testing single bits.
        /// </summary>
        public const int SUBITEM_ACCESS_STRIP_EXPT_PROJECTS = 14;
        public const int SUBITEM_ACCESS_STRIP_ALL = 15;

        public const uint AADMSFOAF_IGNORE_PARENTS = 0x00000001;
        public const uint AADMSFOAF_IGNORE_ENV = 0x00000002;
        public const uint AADMSFOAF_IGNORE_DEFAULT = 0x00000004;
        public const uint AADMSFOAF_EXACT_MATCH = 0x00000008;
        public const uint AADMSFOAF_IGNORE_USERSETTINGS = 0x00000010;
        public const uint AADMSFOAF_ALL_WFL_STATES = 0x00000020;
        /// <summary>
        /// This sits at 0x00010000, well above the low group 0x1 to 0x20. The bits from 0x40 to
        /// 0x8000 have no name in this list.
        /// </summary>
        public const uint AADMSFOAF_IGNORE_OBJACCE = 0x00010000;

        // new buffer index
        public const int AADMSBUFFER_ACCE = 0;
        public const int AADMSBUFFER_USERLIST = 1;
        public const int AADMSBUFFER_APPLICATION = 2;
        public const int AADMSBUFFER_ASSOC = 3;
        public const int AADMSBUFFER_CHKL = 4;
        public const int AADMSBUFFER_COLUMN = 5;
        public const int AADMSBUFFER_DEPARTMENT = 6;
        public const int AADMSBUFFER_DOCUMENT = 7;
        public const int AADMSBUFFER_DSRC = 8;
        public const int AADMSBUFFER_WFMEMS = 9;
        public const int AADMSBUFFER_EXTENSION = 10;
        public const int AADMSBUFFER_GROUP = 11;
        public const int AADMSBUFFER_GRPMEM = 12;
        public const int AADMSBUFFER_NOTICE = 13;
        public const int AADMSBUFFER_NOTIUSER = 14;
        public const int AADMSBUFFER_NOTIGRP = 15;
        public const int AADMSBUFFER_NOTIFLDR = 16;
        public const int AADMSBUFFER_NOTIFLDRMEM = 17;
        public const int AADMSBUFFER_PROJECT = 18;
        public const int AADMSBUFFER_RTV = 20;
        public const int AADMSBUFFER_SET = 21;
        public const int AADMSBUFFER_SUBPROJ = 22;
        public const int AADMSBUFFER_STATE = 23;
        public const int AADMSBUFFER_STORAGE = 24;
        public const int AADMSBUFFER_TABLE = 25;
        public const int AADMSBUFFER_DBTABLELIST = 26;
        public const int AADMSBUFFER_USER = 27;
        public const int AADMSBUFFER_VERSION = 28;
        public const int AADMSBUFFER_WORKFLOW = 29;
        public const int AADMSBUFFER_SQLSELECT = 32;
        public const int AADMSBUFFER_LINK = 33;
        public const int AADMSBUFFER_LINKDATA = 34;
        public const int AADMSBUFFER_EATTRDEF = 38;
        public const int AADMSBUFFER_EATTRGUI = 39;
        public const int AADMSBUFFER_GUI = 40;
        public const int AADMSBUFFER_EVALLIST = 41;
        public const int AADMSBUFFER_ETRIGGER = 42;
        public const int AADMSBUFFER_ECODERSV = 43;
        public const int AADMSBUFFER_ENVIRONMENT = 44;
        public const int AADMSBUFFER_ECODEDEF = 45;
        public const int AADMSBUFFER_USERLISTMEM = 47;
        public const int AADMSBUFFER_ACCESSUSER = 49;
        public const int AADMSBUFFER_CUSTHRCHY = 50;
        public const int AADMSBUFFER_CUSTHRCHYMEM = 51;
        public const int AADMSBUFFER_USRLINK = 53; // deprecated Designer Administrator property page
        public const int AADMSBUFFER_DSSERVERS = 57;
        public const int AADMSBUFFER_SQUERY = 59;
        public const int AADMSBUFFER_SQRYCRITERIA = 60;
        public const int AADMSBUFFER_WORKSPACEPROF = 66;
        public const int AADMSBUFFER_USERWORKSPACEPROF = 67;
        public const int AADMSBUFFER_REFINFO = 68;
        public const int AADMSBUFFER_MODELINFO = 69;
        public const int AADMSBUFFER_DGNLINKANN = 70;
        public const int AADMSBUFFER_DGNLINKTGT = 71;
        public const int AADMSBUFFER_NESTEDREFINFO = 72;
        public const int AADMSBUFFER_SPATIALLOCATION = 73;
        public const int AADMSBUFFER_SPATIALSRSLIST = 74;
        public const int AADMSBUFFER_SPATIALSRSINFO = 77;
        public const int AADMSBUFFER_FTYPEASSOC = 78;
        public const int AADMSBUFFER_APPLACTION = 79; // Viewer actions
        public const int AADMSBUFFER_PROPSET = 80;
        public const int AADMSBUFFER_PROPERTY = 81;
        public const int AADMSBUFFER_PROPVALUE = 82;
        public const int AADMSBUFFER_THUMBNAIL = 83;
        public const int AADMSBUFFER_APPLICON = 84; // ODS custom icon
        public const int AADMSBUFFER_VIEW = 85;
        public const int AADMSBUFFER_VIEWCOLUMNS = 86;
        public const int AADMSBUFFER_PROJECTRESOURCES = 87;
        public const int AADMSBUFFER_WEBVIEWER = 88;
        public const int AADMSBUFFER_MWP_CONFBLOCK = 89;
        public const int AADMSBUFFER_MWP_VARIABLE = 90;
        public const int AADMSBUFFER_SPATIALOBJLOC = 91;
        public const int AADMSBUFFER_CONNECTEDUSER = 92;
        public const int AADMSBUFFER_DATASOURCESTATS = 93;
        public const int AADMSBUFFER_USERWITHLOGIN = 94;
        public const int AADMSBUFFER_AUDITCONFIG = 95;
        public const int AADMSBUFFER_AUDITACTIONCFG = 96;
        public const int AADMSBUFFER_RENDSVCENUM = 98;//Render Services
        public const int AADMSBUFFER_MIMEASSOC = 99;
        public const int AADMSBUFFER_BLOB = 100;
        public const int AADMSBUFFER_PROJECTPROPERTY = 101;
        /// <summary>
        /// This equals AADMSBUFFER_PROJECTPROPERTY, the highest index above, so a new higher index
        /// needs this raised too. The indices are not contiguous; 19, 30, 31 and 97, for example,
        /// have no name. A loop from 0 to this value therefore meets numbers with no named buffer.
        /// </summary>
        public const int AADMSBUFFER_LAST = 101; // should be the last index!

        public const int ACCE_PROP_OBJTYPE = 1;
        public const int ACCE_PROP_OBJID1 = 2;
        public const int ACCE_PROP_OBJID2 = 3;
        public const int ACCE_PROP_WORKFLOW = 4;
        public const int ACCE_PROP_STATE = 5;
        public const int ACCE_PROP_MEMTYPE = 6;
        public const int ACCE_PROP_MEMID = 7;
        public const int ACCE_PROP_ACCEMASK = 8;
        public const int ACCE_PROP_OBJGUID = 9; // Read only

        /// <summary>
        /// The named bits start at 0x100; 0x01 to 0x80 are not defined in this list.
        /// </summary>
        public const ulong AAPRO_ARRAY_NO_CHECKED_OUT = 0x0000000000000100;// skip checked out documents (not in this project)
        public const ulong AAPRO_ARRAY_SET_REFERENCES = 0x0000000000000200;// Set parent & raster references
        public const ulong AAPRO_ARRAY_OWN_CHECK_OUTS = 0x0000000000000400;// documents that are checked out to this project
        public const ulong AAPRO_ARRAY_NO_ACTIVE_VER = 0x0000000000000800;// do not set active versions (or active item)
        public const ulong AAPRO_ARRAY_DEL_MWP_VARS = 0x0000000000001000;// delete MWP workspace variables (workspace dependes)

        public const int AADMS_PROJECT_TYPE_NORMAL = 0;
        public const int AADMS_PROJECT_TYPE_RICH = 2;

        //+ component options for AaPrj(Doc)ComponentOptions, used by DesktopViewer
        public const uint AADMSDOCDELF_NO_SETCHILD = 0x00000001;//don't update child doc's setchild, children must be deleted as well!
        /// <summary>
        /// Bit 0x10 is skipped between AADMSDOCDELF_MOVE_ACTION and
        /// AADMSDOCDELF_DELETE_WORKSPACE_VARIABLES.
        /// </summary>
        public const uint AADMSDOCDELF_NO_SETPARENT = 0x00000002;//don't update parent doc's setparent, parent must be update by caller!
        public const uint AADMSDOCDELF_MOVE_ACTION = 0x00000004;//this delete is actually part of a 'move' operation! (set by core only)
        public const uint AADMSDOCDELF_INCLUDE_VERSIONS = 0x00000008;//delete all versions, not only the active one!
        public const uint AADMSDOCDELF_DELETE_WORKSPACE_VARIABLES = 0x00000020;//delete workspace variables as well
        #endregion

        #region  AaAaConstants.h
        /// <summary>
        /// This is zero, so any flag word whose low two bits are clear selects the default update
        /// behaviour.
        /// </summary>
        public const ulong AAOPF_DEFAULT_UPDATE = 0x0000000000000000; // auto-decides
        public const ulong AAOPF_NO_UPDATE = 0x0000000000000001;
        public const ulong AAOPF_UPDATE_EACH = 0x0000000000000002;
        public const ulong AAOPF_FULL_UPDATE = 0x0000000000000003;
        /// <summary>
        /// The low two bits form one field with four values, not independent flags.
        /// AAOPF_FULL_UPDATE (3) equals AAOPF_NO_UPDATE | AAOPF_UPDATE_EACH, so test with (flags
        /// &amp; AAOPF_UPDATE_MASK) == value. A plain bit test for AAOPF_NO_UPDATE is also true for
        /// a full update.
        /// </summary>
        public const ulong AAOPF_UPDATE_MASK = 0x0000000000000003;
        public const ulong AAOPF_NO_WINDOW_LOCK = 0x0000000000000004;
        public const ulong AAOPF_NO_CANCEL = 0x0000000000000008;
        public const ulong AAOPF_NO_WAITCURSOR = 0x0000000000000010;
        public const ulong AAOPF_NO_COMMENT = 0x0000000000000020;
        public const ulong AAOPF_NO_SWITCH_CURSOR = 0x0000000000000040;
        public const ulong AAOPF_NO_INFO_MSG = 0x0000000000000100;
        public const ulong AAOPF_FAIL_IF_FILE_IS_USED = 0x0000000000010000;
        /// <summary>
        /// AAOPF_FAIL_IF_FILE_IS_USED (0x10000) and this flag are separate bits, so both can be set
        /// in one word.
        /// </summary>
        public const ulong AAOPF_IGNORE_FILE_IS_USED = 0x0000000000020000;
        #endregion

        #region  PWTypes.h
        // Project properties
        public const int PROJ_PROP_ID = 1; // read-only
        /// <summary>
        /// Numbers 18 to 20 are skipped between PROJ_PROP_UPDATE_TIME and PROJ_PROP_ENVIRONMENTID.
        /// </summary>
        public const int PROJ_PROP_VERSIONNO = 2; // read-only
        public const int PROJ_PROP_MANAGERID = 3; // read-only
        public const int PROJ_PROP_STORAGEID = 4; // read-only
        public const int PROJ_PROP_CREATORID = 5; // read-only
        public const int PROJ_PROP_UPDATERID = 6; // read-only
        public const int PROJ_PROP_WORKFLOWID = 7; // read-only
        public const int PROJ_PROP_STATEID = 8; // read-only
        public const int PROJ_PROP_TYPE = 9;
        public const int PROJ_PROP_ARCHIVEID = 10; // read-only
        public const int PROJ_PROP_ISPARENT = 11; // read-only
        public const int PROJ_PROP_NAME = 12;
        public const int PROJ_PROP_DESC = 13;  // up to 255 characters
        public const int PROJ_PROP_CODE = 14;
        public const int PROJ_PROP_VERSION = 15; // read-only
        public const int PROJ_PROP_CREATE_TIME = 16; // read-only
        public const int PROJ_PROP_UPDATE_TIME = 17; // read-only
        public const int PROJ_PROP_ENVIRONMENTID = 21; // read-only
        public const int PROJ_PROP_PARENTID = 22; // read-only
        public const int PROJ_PROP_MGRTYPE = 23; // read-only
        public const int PROJ_PROP_ACCESS = 24; // read-only, list of managers from you to the root
        public const int PROJ_PROP_PROJGUID = 25; // read-only
        public const int PROJ_PROP_PPRJGUID = 26; // read-only
        public const int PROJ_PROP_WSPACEPROFID = 27; // read/write
        public const int PROJ_PROP_COMPONENT_CLASSID = 28;  // read-only
        public const int PROJ_PROP_LOCATIONID = 29;  // read-only
        public const int PROJ_PROP_FLAGS = 30; // read-only
        public const int PROJ_PROP_COMPONENT_INSTANCEID = 31; // read-only
        public const int PROJ_PROP_LOCATIONSOURCE = 32; // read-only

        // Document properties
        public const int DOC_PROP_ID = 1; // read-only
        public const int DOC_PROP_VERSIONNO = 2; // read-only
        public const int DOC_PROP_PROPOSALNO = 3; // read-only
        public const int DOC_PROP_CREATORID = 4; // read-only
        public const int DOC_PROP_UPDATERID = 5; // read-only
        public const int DOC_PROP_USERID = 6; // read-only
        public const int DOC_PROP_SIZE = 7; // read-only
        public const int DOC_PROP_FILETYPE = 8;
        public const int DOC_PROP_ITEMTYPE = 9;
        public const int DOC_PROP_STORAGEID = 10; // read-only
        public const int DOC_PROP_SETID = 11;
        public const int DOC_PROP_SETTYPE = 12; // read-only
        public const int DOC_PROP_WORKFLOWID = 13; // read-only
        public const int DOC_PROP_STATEID = 14; // read-only
        public const int DOC_PROP_APPLICATIONID = 15;
        public const int DOC_PROP_DEPARTMENTID = 16;
        public const int DOC_PROP_ORIGINALNO = 18; // read-only
        public const int DOC_PROP_IS_OUT_TO_ME = 19; // read-only
        public const int DOC_PROP_NAME = 20;
        public const int DOC_PROP_FILENAME = 21; // read-only
        public const int DOC_PROP_DESC = 22;  // up to 255 characters  
        public const int DOC_PROP_VERSION = 23; // read-only
        public const int DOC_PROP_CREATE_TIME = 24; // read-only
        public const int DOC_PROP_UPDATE_TIME = 25; // read-only
        public const int DOC_PROP_DMSSTATUS = 26;
        public const int DOC_PROP_DMSDATE = 27;
        public const int DOC_PROP_NODE = 28; // read-only
        public const int DOC_PROP_PROJECTID = 29; // read-only
        public const int DOC_PROP_ACCESS = 30; // read-only
        public const int DOC_PROP_IS_LOGICALSET_MASTER = 31; // read-only
        public const int DOC_PROP_IS_REDLINE_MASTER = 32; // read-only
        public const int DOC_PROP_IS_REF_MASTER = 33; // read-only
        public const int DOC_PROP_IS_SATELLITE_MASTER = 34; // read-only
        public const int DOC_PROP_HAS_FINAL_STATUS = 35; // read-only
        public const int DOC_PROP_MANAGER = 36; // read-only
        public const int DOC_PROP_FILE_UPDATER = 37; // read-only
        public const int DOC_PROP_LAST_RT_LOCKER = 38; // read-only
        public const int DOC_PROP_ITEM_FLAGS = 39; // read-only
        public const int DOC_PROP_FILE_UPDATE_TIME = 40; // read-only
        public const int DOC_PROP_LAST_RT_LOCK_TIME = 41; // read-only
        public const int DOC_PROP_MGRTYPE = 44; // read-only
        public const int DOC_PROP_IS_URL = 45; // read-only
        public const int DOC_PROP_URL_NAME = 46; // read-only
        public const int DOC_PROP_DOCGUID = 47; // read-only
        public const int DOC_PROP_PROJGUID = 48; // read-only
        public const int DOC_PROP_ORIGGUID = 49; // read-only
        public const int DOC_PROP_WSPACEPROFID = 50; // read/write
        public const int DOC_PROP_IS_3D_FILE = 51; // read-only
        public const int DOC_PROP_IS_2D_FILE = 52; // read-only
        public const int DOC_PROP_FILE_REVISION = 53; // read-only
        public const int DOC_PROP_OVERLAPS = 54; // read-only
        public const int DOC_PROP_LOCATIONID = 55; // read-only
        public const int DOC_PROP_MIMETYPE = 56; // read-only
        public const int DOC_PROP_LOCATIONSOURCE = 58; // read-only


        // Parameters
        public const int AADMS_PAR = 100;
        /// <summary>
        /// Parameter ids and file type ids overlap. AADMS_PAR and AADMS_FTYPE are both 100, and
        /// this 171 equals AADMS_FTYPE_ANIMATOR. A number alone cannot tell which group it came
        /// from, so keep each constant with its own group.
        /// </summary>
        public const int AADMS_PAR_WRK_WORKING_DIRECTORY = 171;

        // File types
        public const int AADMS_FTYPE = 100;
        public const int AADMS_FTYPE_EXECUTABLE = 101;
        public const int AADMS_FTYPE_SPREADSHEET = 102;
        public const int AADMS_FTYPE_TEXT = 103;
        public const int AADMS_FTYPE_WRITE = 104;
        public const int AADMS_FTYPE_WORD = 105;
        public const int AADMS_FTYPE_WP = 106;
        /// <summary>
        /// UNKNOWN is 0, outside the 101 to 181 range of named types, so a zeroed file type reads
        /// as unknown.
        /// </summary>
        public const int AADMS_FTYPE_UNKNOWN = 0;
        public const int AADMS_FTYPE_MS_DESIGN = 111;
        public const int AADMS_FTYPE_SHEET = 112;
        public const int AADMS_FTYPE_HIDDEN_LINE = 113;
        public const int AADMS_FTYPE_DWG = 114;
        public const int AADMS_FTYPE_DXF = 115;
        public const int AADMS_FTYPE_IGES = 116;
        public const int AADMS_FTYPE_CGM = 117;
        public const int AADMS_FTYPE_IMAGE = 118;
        public const int AADMS_FTYPE_RECORD = 119;
        public const int AADMS_FTYPE_DISP = 120;
        public const int AADMS_FTYPE_NODE = 121;
        public const int AADMS_FTYPE_MS_CELL = 122;
        public const int AADMS_FTYPE_PLTCFG = 123;
        public const int AADMS_FTYPE_UCM = 124;
        public const int AADMS_FTYPE_PLOT = 125;
        public const int AADMS_FTYPE_FUNCKEY = 126;
        public const int AADMS_FTYPE_LVL = 127;
        public const int AADMS_FTYPE_CTBL = 128;
        public const int AADMS_FTYPE_UCI = 129;
        public const int AADMS_FTYPE_MOVIE = 130;
        public const int AADMS_FTYPE_MATPALETTE = 131;
        public const int AADMS_FTYPE_TEXTURE = 132;
        public const int AADMS_FTYPE_MATTABLE = 133;
        public const int AADMS_FTYPE_PLAIMAGE = 134;
        public const int AADMS_FTYPE_BUMPMAP = 135;
        public const int AADMS_FTYPE_MDLLOAD = 136;
        public const int AADMS_FTYPE_LSTYLE = 137;
        public const int AADMS_FTYPE_HELP = 138;
        public const int AADMS_FTYPE_SEED = 139;
        public const int AADMS_FTYPE_CELLSEED = 140;
        public const int AADMS_FTYPE_DRAWCOMPMODEL = 141;
        public const int AADMS_FTYPE_DRAWCOMPSHEET = 142;
        public const int AADMS_FTYPE_DRAWCOMPSEED = 143;
        public const int AADMS_FTYPE_FONTINSTDEST = 144;
        public const int AADMS_FTYPE_RASTERREF = 145;
        public const int AADMS_FTYPE_SATWRITE = 146;
        public const int AADMS_FTYPE_SATREA = 147;
        public const int AADMS_FTYPE_ROMULUSREAD = 148;
        public const int AADMS_FTYPE_SETTINGS = 149;
        public const int AADMS_FTYPE_BORDER = 150;
        public const int AADMS_FTYPE_SAVESHEETAS = 151;
        public const int AADMS_FTYPE_TAGLIB = 152;
        public const int AADMS_FTYPE_CELLSEL = 153;
        /// <summary>
        /// Numbers jump from 153 to 164; 154 to 163 have no name.
        /// </summary>
        public const int AADMS_FTYPE_PART = 164;
        public const int AADMS_FTYPE_MACRO = 165;
        public const int AADMS_FTYPE_BUILDER = 166;
        public const int AADMS_FTYPE_MODEL = 167;
        public const int AADMS_FTYPE_STL = 168;
        public const int AADMS_FTYPE_EDGES = 169;
        public const int AADMS_FTYPE_ICONEDIT = 170;
        public const int AADMS_FTYPE_ANIMATOR = 171;
        public const int AADMS_FTYPE_GLOSSARY = 172;
        public const int AADMS_FTYPE_PENTABLEMACRO = 173;
        public const int AADMS_FTYPE_PENTABLE = 174;
        public const int AADMS_FTYPE_SISTERFILE = 175;
        public const int AADMS_FTYPE_DGNV7 = 176;
        public const int AADMS_FTYPE_DGNV8 = 177;
        public const int AADMS_FTYPE_DWF = 178;
        public const int AADMS_FTYPE_SATELLITE = 179;
        public const int AADMS_FTYPE_POINTCLOUD = 180;
        public const int AADMS_FTYPE_REALITYMESH = 181;
        /// <summary>
        /// This equals AADMS_FTYPE_REALITYMESH, the highest type, so it must be raised when a
        /// higher type is added.
        /// </summary>
        public const int AADMS_FTYPE_LAST = 181;

        // Item Types
        public const int AADMS_ITYPE = 10;
        /// <summary>
        /// The base is 10, with item types 11 to 17 above it. AADMS_ITYPE_UNKNOWN is 0, not the
        /// base.
        /// </summary>
        public const int AADMS_ITYPE_HISTORY = 11;
        public const int AADMS_ITYPE_SET = 12;
        public const int AADMS_ITYPE_REDLINE = 13;
        public const int AADMS_ITYPE_MODELER_BRP = 14;       /* model brp */
        public const int AADMS_ITYPE_ABSTRACT = 15;
        public const int AADMS_ITYPE_OVERLAY = 16;
        public const int AADMS_ITYPE_SATELLITE = 17;
        public const int AADMS_ITYPE_UNKNOWN = 0;

        /*----------------------------------------------------------------------+
            | Workspaces                                                            |                                    
            +----------------------------------------------------------------------*/
        // Workspace CFV Flags      
        public const uint WORKSPACECFVAF_LOCKED                 = (1 << 0);
        public const uint WORKSPACECFVAF_RESTART_ON_CHANGE      = (1 << 1);
        public const uint WORKSPACECFVAF_INACTIVE               = (1 << 2);
        public const uint WORKSPACECFVAF_DIRECTIVE              = (1 << 3);

        /// <summary>
        /// -(1 &lt;&lt; 1) = -2.
        /// </summary>
        public const int WORKSPACE_SORTORDER_FIRST = -(1 << 1);
        /// <summary>
        /// -((1 &lt;&lt; 2) - 1) = -(4 - 1) = -3, so LAST is numerically lower than FIRST. An
        /// ascending numeric sort would place LAST before FIRST, so treat both as markers compared
        /// by equality.
        /// </summary>
        public const int WORKSPACE_SORTORDER_LAST = -((1 << 2) - 1);


        // General properties are in the range 100-1999. Most can be changed using GeneralOption
        // dialog for the application, and it's administrator counterpart for administrator options.
        // Some properties can also be accessed using AaGParGeneral().
        public const int AADMS_GEN = 100;                                  // Reserved
        /// <summary>
        /// Indices 101, 133 to 137 and 158 have no name in this range.
        /// </summary>
        public const int AADMS_GEN_CREATE_ON_FIRST_STATE = 102;            //Boolean: Controls if new Documents always /*are*/ created on first wf-state
        public const int AADMS_GEN_CAN_CHANGE_VERSION_STATE = 103;         // Boolean: Controls if workflow states for version subitems can be changed
        public const int AADMS_GEN_USE_RECYCLE_BIN = 104;                  //Boolean: Controls if Documents will be added to the Recycle Bin when deleted
        public const int AADMS_GEN_CREATE_DOC_ON_STATE = 105;              // Boolean: Controls if new Documents always /*are*/ created on their workflow states from then on
        public const int AADMS_GEN_GDR = 106;                              // Boolean: Does this data source use GDR conventions
        public const int AADMS_GEN_COMMON_ENVIRONMENT = 107;               // Boolean: Enable or disable the createCommonEnvironment option
        public const int AADMS_GEN_VERSION_FLAGS = 108;                    // Flags: Controls which new versions are saved (all, major, minor)
        public const int AADMS_GEN_FIRST_VERSION_NO = 109;                 // Integer: Controls the number of the first version to be saved
        public const int AADMS_GEN_DOC_STATE_CHANGE_FLAGS = 110;           // Flags: Flags that controls what actions on Documents can initiate a workflow state change
        public const int AADMS_GEN_NOTIFY_ABOUT_EVENT_SUCCESS = 111;       // Flags: Controls whether notification about an event takes place after, or before, the internal part of a method
        public const int AADMS_GEN_AUDT_DOC_TRACE = 112;                   // Flags: Audit trail trace flags for Document objects (in DMS database)
        public const int AADMS_GEN_AUDT_VLT_TRACE = 113;                   // Flags: Audit trail trace flags for Project objects (in DMS database)
        public const int AADMS_GEN_AUDT_SET_TRACE = 114;                   // Flags: Audit trail trace flags for DDF object in (DMS database)
        public const int AADMS_GEN_AUDT_TRUNCATE = 115;                    // Enumeration: Audit trail truncate type, never, after a service stars, odler then a number of units
        public const int AADMS_GEN_AUDT_TRUNCATE_PARAM = 116;              // Integer: Period after which the audittrail should truncated (fx 14 days) 
        public const int AADMS_GEN_AUDT_TRUNCATE_TIME_UNITS = 117;         // Enumeration: Audit trail truncate time units, fx years, months, days, hours, minutes, seconds
        public const int AADMS_GEN_AUDT_TRUNCATE_USE_TABLE = 118;          // Boolean: User userdefined table for audit trail data
        public const int AADMS_GEN_AUDT_TRUNCATE_TABLE_NAME = 119;         // String: Name of the table to be used for storing audit trail data
        public const int AADMS_GEN_FORCE_CASE_INSENS_FIND_DOCS = 120;	   //Boolean: Disable case sensitive usage in FindDocs. This includes primary handling of *?
        public const int AADMS_GEN_CAN_MOVE_VERSIONS = 121;                // Boolean:	Allow editing of version history
        public const int AADMS_GEN_ENG_COMP_ENABLED = 122;                 // Boolean:	Are engineering components enabled
        public const int AADMS_GEN_SAVED_SEARCH_FOLDER = 123;              // String: Top directory where saved searches are stored
        public const int AADMS_GEN_IMAGES_FOLDER = 124;					   // String: Default location for renderings 
        public const int AADMS_GEN_MRU_ITEMS_TO_SHOW = 125;     		   //MRU: To accommodate Designer Most Recently Used (MRU) 's reading and writing of the new MRU Service APIs.
        public const int AADMS_GEN_MRU_TRUNCATE_VALUE = 126;    		   //MRU: To accommodate Designer Most Recently Used (MRU) 's reading and writing of the new MRU Service APIs.
        public const int AADMS_GEN_MRU_TRUNCATE_UNITS = 127;   			   //MRU: To accommodate Designer Most Recently Used (MRU) 's reading and writing of the new MRU Service APIs.
        public const int AADMS_GEN_DATASOURCE_GUID = 128;
        public const int AADMS_GEN_DEFAULT_RIGHTS_ADD_EVERYONE = 129;	   // Boolean: Add newly created data sources with access for Everyone
        public const int AADMS_GEN_DEFAULT_RIGHTS_CLASS_MASK = 130;		   // Unsigned Integer: Default security rights for object class access
        public const int AADMS_GEN_DEFAULT_RIGHTS_ATTRIBUTE_MASK = 131;	   // Unsigned Integer: Default security rights for attribute class access
        public const int AADMS_GEN_DEFAULT_RIGHTS_METHOD_MASK = 132;	   // Unsigned Integer: Default security rights for methods
        public const int AADMS_GEN_SPATIAL_NEW_FOLDER_INHERIT = 138;       // Unsigned Integer: Control inheritance of Spatial new properties when moving a folder
        public const int AADMS_GEN_SPATIAL_NEW_DOC_INHERIT = 139;		   // Unsigned Integer: Control inheritance of Spatial new properties when moving a document
        public const int AADMS_GEN_WEB_DEFAULT_SERVER = 140;		       // Unsigned Integer: is web in use ?
        public const int AADMS_GEN_USE_UNION_BASED_FIND_DOCS = 141;		   // Boolean: Use UNION based Find Documents algorithm
        public const int AADMS_GEN_SHAREPOINT_DEFAULT_SERVER = 142;		   // Boolean: Whether SharePoint usage is enabled in Designer
        public const int AADMS_GEN_PUBLISHER_DEFAULT_SERVER = 143;	       // Boolean: Whether Publisher usage is enabled in Designer
        public const int AADMS_GEN_TEMPLATES_FOLDER = 144;   			   // String: Top directory where Templates are stored
        public const int AADMS_GEN_SHAREABLE_DOCUMENTS = 145;   		   // Boolean: ShareableElmnts are instantiated
        public const int AADMS_GEN_DEFAULT_WEB_VIEWER = 146;   			   // String: DefaultWebViewer for data source
        public const int AADMS_GEN_AUDT_TRUNCATE_SIZE = 147;               // Unsigned Integer: Audit trail truncate size, size of database at which truncation begins
        public const int AADMS_GEN_ENABLE_DELTA_FILE_XFER = 148;		   // Boolean: Whether the V8 file server builds delta responses
        public const int AADMS_GEN_ENABLE_REQUEST_COMPRESSION = 149;	   // Boolean: Whether the V8 file server returns data in compressed or uncompressed format
        public const int AADMS_GEN_DESIGN_COMPARE_ADDRESS = 150;		   // Boolean: Whether Design Compare is installed
        public const int AADMS_GEN_AUDT_USER_TRACE = 151;				   // Boolean: Whether to store user ID for standard Audit Trail
        public const int AADMS_GEN_ALLOW_SAME_WORKING_DIR = 152;		   // Boolean: Whether this data source can have same working dir as another or not
        public const int AADMS_GEN_UPDATE_ACC_ON_DOC_DEL = 153;		       // Boolean: Whether Document’s Last Access Time will be updated on deletion of the Item or not
        public const int AADMS_GEN_AUDT_TRUNCATE_TIME_OFFSET = 154;        // Integer: Audit trail truncate time offsets. For example, 1st Sunday of every month
        public const int AADMS_GEN_AUDT_TRUNCATE_TIME_SUB_UNITS = 155;     // Enumeration: Audit trail truncate offset time units, days, hours, minutes
        public const int AADMS_GEN_VERSIONING_RULES = 156;                 // Boolean: Whether extended Document versioning rules are applied
        public const int AADMS_GEN_COPY_AUDIT_TRAIL = 157;                 // Boolean: Controls Audit trail moving behavior for Project/Document moves
        public const int AADMS_GEN_PROJ_COPY_EVENTS = 159;                 // Unsigned Integer: Enabled moving of Project events
        public const int AADMS_GEN_DOC_COPY_EVENTS = 160;                  // Unsigned Integer: Enabled moving of Document events
        public const int AADMS_GEN_ENABLE_FT_CONNECTION_CACHE = 161;       // Boolean: Enables connection caching for Fulltext services (e.g. explorer, web viewer etc) for this data source
        public const int AADMS_GEN_RESTRICTED_ADMIN_GROUP = 162;           // String: Name of the Explorer group associated with this data source that has restrictions applied to it
        public const int AADMS_GEN_ENABLE_ACL_EDITOR = 163;                // Boolean: Indicates whether Designer should allow access to the ACL Editor via the user interface
        public const int AADMS_GEN_FORCE_DOC_NAME_LOCKING = 164;           // Boolean: Whether logical document names (at the time of write) conform to a one-name-one-document (across the entire level) policy
        public const int AADMS_GEN_GRANT_IMPLICIT_OWNER_ACL = 165;         // Boolean: Whether a user logged in as OWNER has VISIBLE rights by default when checking into a Folder or Document
        public const int AADMS_GEN_IDENTITY_ASSOCIATION = 166; 	           // Boolean: User login type: Datasource association or Server association
        public const int AADMS_GEN_ENABLE_TRASHCAN = 167;                  // Boolean: Indicates whether Designer should allow trashcan management (and soft-delete for doc and prj) for this data source
        public const int AADMS_GEN_TRASH_RETENTION_PERIOD_UNITS = 168;     // Enumeration: The units that will be used with the AADMS_GEN_TRASH_RETENTION_PERIOD integer
        public const int AADMS_GEN_TRASH_RETENTION_PERIOD = 169;           // Integer: Period after which trashed items will be eligible for premanent deletion
        public const int AADMS_GEN_WSG_WORK_AREAS_URL_FOR_CONNECT_SERVICES = 170;	// String: Location of Connect services used for the WSG performance improvements
        /// <summary>
        /// This equals the highest index above (170), so a new general property needs it raised as
        /// well.
        /// </summary>
        public const int AADMS_GEN_LAST = 170;                                      // Last used property index. For internal use only!

        // Application and Server specific properties start in the range 1000-1999.
        public const int AADMS_GEN_APPL = 1000;            // reserved for user defined functions or ranges
        public const int AADMS_GEN_ODS_SRV_FIRST = 1400; // range 1998-1399 reserved by ODS services
        public const int AADMS_GEN_APPL_ADM = 1500;        // reserved for user defined functions or ranges
        public const int AADMS_GEN_ODS_SRV_ADM_FIRST = 1900; // range 1499-1899 reserved by ODS services
        public const int AADMS_GEN_APPL_LAST = 2000;
        #endregion

        #region AaDoConstants.h
        /// <summary>
        /// These hold the same values as the matching DocumentCopyFlags members below, widened to
        /// ulong. AADMS_DOCCOPY_MOVE_NO_VERSIONS, COPY_CONFBLOCKS and COPYVERSIONSTR exist only in
        /// the enum.
        /// </summary>
        public const ulong AADMS_DOCCOPY_CAN_OVERWRITE = 0x0000000000000001;
        public const ulong AADMS_DOCCOPY_ATTRS = 0x0000000000000002;
        public const ulong AADMS_DOCCOPY_NO_ATTRS = 0x0000000000000004;
        public const ulong AADMS_DOCCOPY_NO_SETITEM = 0x0000000000000008;
        public const ulong AADMS_DOCCOPY_MOVE = 0x0000000000000010;
        public const ulong AADMS_DOCCOPY_NOFILE = 0x0000000000000020;
        public const ulong AADMS_DOCCOPY_NO_HOOKS = 0x0000000000010000;
        public const ulong AADMS_DOCCOPY_LOG_MOVE = 0x0000000000020000;
        public const ulong AADMS_DOCCOPY_INCLUDE_VERSIONS = 0x0000000000040000;
        public const ulong AADMS_DOCCOPY_COPY_ACCESS = 0x0000000000080000;

        /// <summary>
        /// These carry the same bit values as the ulong AADMS_DOCCOPY_ constants above, plus three
        /// higher bits with no ulong twin. The two lists have to be changed together. [Flags] lets
        /// combinations print as name lists; for example, MOVE | INCLUDE_VERSIONS is 0x00040010.
        /// </summary>
        [Flags]
        public enum DocumentCopyFlags : uint
        {
            AADMS_DOCCOPY_CAN_OVERWRITE    = 0x00000001,
            AADMS_DOCCOPY_ATTRS            = 0x00000002,
            AADMS_DOCCOPY_NO_ATTRS         = 0x00000004,
            AADMS_DOCCOPY_NO_SETITEM       = 0x00000008,
            AADMS_DOCCOPY_MOVE             = 0x00000010,
            AADMS_DOCCOPY_NOFILE           = 0x00000020,
            AADMS_DOCCOPY_NO_HOOKS         = 0x00010000,
            AADMS_DOCCOPY_LOG_MOVE         = 0x00020000,
            AADMS_DOCCOPY_INCLUDE_VERSIONS = 0x00040000,
            AADMS_DOCCOPY_COPY_ACCESS      = 0x00080000,
            AADMS_DOCCOPY_MOVE_NO_VERSIONS = 0x00100000,
            AADMS_DOCCOPY_COPY_CONFBLOCKS  = 0x00200000,
            AADMS_DOCCOPY_COPYVERSIONSTR   = 0x00400000,
        }

        #endregion

        #region AAWrkpVars.h
        /// <summary>
        /// The values run 0 to 8 with no gaps. 0 is INVALID, which is what opType holds in a
        /// default WorkspaceValueInfo.
        /// </summary>
        public enum eWorkspaceOperation_t
        {
            WORKSPACEOPTYPE_INVALID = 0,
            WORKSPACEOPTYPE_ASSIGNMENT = 1,
            WORKSPACEOPTYPE_CONDITIONAL_ASSIGNMENT = 2,
            WORKSPACEOPTYPE_APPEND_TO_LIST = 3,
            WORKSPACEOPTYPE_PREFIX_TO_LIST = 4,
            WORKSPACEOPTYPE_APPEND_TO_VALUE = 5,
            WORKSPACEOPTYPE_UNDEFINE = 6,
            WORKSPACEOPTYPE_CONCATENATE = 7,
            WORKSPACEOPTYPE_DIRECTIVE = 8,
        }
        /// <summary>
        /// Levels run 1 to 7 and then jump to 11, 12 and 13. Because 8 to 10 have no member, a
        /// value inside 1 to 13 is not automatically a defined level.
        /// </summary>
        public enum eWorkspaceLevelType_t
        {
            WORKSPACELEVEL_INVALID = 0,
            WORKSPACELEVEL_GLOBAL = 1,
            WORKSPACELEVEL_APPLICATION = 2,
            WORKSPACELEVEL_CUSTOMER = 3,
            WORKSPACELEVEL_SITE = 4,
            WORKSPACELEVEL_PROJECT = 5,
            WORKSPACELEVEL_DISCIPLINE = 6,
            WORKSPACELEVEL_USER = 7,
            WORKSPACELEVEL_USER_PRIVATE = 11,
            WORKSPACELEVEL_PREDEFINED = 12,
            WORKSPACELEVEL_WORKSPACE = 13,
            /// <summary>
            /// This shares the value 1 with WORKSPACELEVEL_GLOBAL, so the two names are the same
            /// value at run time. A switch cannot carry case labels for both, and ToString on 1 may
            /// return either name.
            /// </summary>
            WORKSPACELEVEL_DATASOURCE = 1, // the datasource object type, as WORKSPACEOBJECTTYPE_DATASOURCE
        }
        public enum eWorkspaceAssocObjectType_t
        {
            WORKSPACEOBJECTTYPE_INVALID = 0,
            WORKSPACEOBJECTTYPE_DATASOURCE = 1,
            WORKSPACEOBJECTTYPE_USER = 2,
            WORKSPACEOBJECTTYPE_PROJECT = 3,
            WORKSPACEOBJECTTYPE_APPLICATION = 4,
            WORKSPACEOBJECTTYPE_DOCUMENT = 5,
            WORKSPACEOBJECTTYPE_GROUP = 6,
            WORKSPACEOBJECTTYPE_USERLIST = 7,
        }

        /// <summary>
        /// This struct is marshaled to native code, so field order and types define the layout and
        /// must not be reordered; C# structs default to sequential layout. valText crosses as a
        /// pointer to a null-terminated UTF-16 string, not as inline characters. Both enum fields
        /// are int-sized, since neither enum declares another underlying type.
        /// </summary>
        public struct WorkspaceValueInfo
        {
            public eWorkspaceOperation_t opType;
            public eWorkspaceValue_t valType;
            public int valInt;
            [MarshalAs(UnmanagedType.LPWStr)] public string valText;
            public double valDouble;
        }

        /// <summary>
        /// Numbers 3 and 4 have no member. 0 is INVALID, the valType of a default
        /// WorkspaceValueInfo.
        /// </summary>
        public enum eWorkspaceValue_t
        {
            WORKSPACEVALTYPE_INVALID = 0,
            WORKSPACEVALTYPE_DOCUMENT = 1,
            WORKSPACEVALTYPE_PROJECT = 2,
            WORKSPACEVALTYPE_FILE_PATH = 5,
            WORKSPACEVALTYPE_DIR_PATH = 6,
            WORKSPACEVALTYPE_STRING = 7,
            WORKSPACEVALTYPE_INT = 8,
            WORKSPACEVALTYPE_DOUBLE = 9,
            WORKSPACEVALTYPE_CSB = 10,
            WORKSPACEVALTYPE_CSB_MASK = 11,
        }
        #endregion

        #region used by the installer
        /// <summary>
        /// Each installer enum here has a single member fixed to one number, so renumbering changes
        /// what is sent. A member equal to 0 (B_NAME here, and likewise DMS_A_ASSOCID and
        /// STRGI_FIRST) is also the value of default(T) and of an unset field of that type.
        /// </summary>
        public enum BLOCK_D_STRING_PROPS { B_NAME = 0 }
        public enum BLOCK_D_NUM_PROPS { B_CONFBLKID = 6 }
        public enum DMSASSOCOBJ_D_NUM_PROPS { DMS_A_ASSOCID = 0 }
        public enum DataSetNumericPropertyID { DOCUMENT_NUMBER = 1 }
        public enum DataSetStringPropertyID { DOCUMENTFILE_NAME = 20 }
        public enum CheckInOutActionFlag : uint { DCPA_NOCHECKIN_ONCOPYOUT = 0x00000002 }
        public enum DeleteDocumentMask : uint { DELDOC_MASK_PHYSICAL = 0x00000001 }
        /// <summary>
        /// These are single bits 1, 2 and 4, so they combine; 7 means all three.
        /// </summary>
        [Flags]
        public enum ConfVarDescription : uint
        {
            CONFVARDESC_BASE = 0x00000001,
            CONFVARDESC_DESCRIP = 0x00000002,
            CONFVARDESC_DIRECTIVE = 0x00000004,
        }
        public enum DbAssocFlags { DBASSOCF_SINGLE = 1 }
        public enum GlobalSettingRequestType { GLOBALSET_WORKSETFOLDER = 144 }
        public enum LoginDialogCmdType : uint { UsageAgreement = 0x00000001 }
        public enum PWDMSValues { PWDMS_SEC_DS_ID = 9 }
        public enum eStorageinfoType { STRGI_FIRST = 0 }
        #endregion

        #region getPWDocs
        /// <summary>
        /// This is 0, so an options value left unset asks for both folders and files.
        /// </summary>
        public enum getPWDocsreturnOptions
        {
            returnFoldersAndFiles = 0,//default
            returnFoldersOnly = 1,
            returnFilesOnly = 2,
        }
        #endregion
    }
}
