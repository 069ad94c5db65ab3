using System;


namespace BeltaNo
{
    public partial class PWConstants
    {
        #region DMSMWP_WPCB_SETTING
        /// <summary>
        /// Property indices in this block start at 0, while the LOC_PROP and USER_PROP indices
        /// further down start at 1. An index from one family cannot be reused for another.
        /// </summary>
        public const int WPCBSETTINGPROP_ID = 0; // Write, mandatory
        public const int WPCBSETTINGPROP_DESCRIPTION = 1; // Read, Write, optional, NULL if not stored
        public const int WPCBSETTINGPROP_NAME = 2; // Read, Write, mandatory
        public const int WPCBSETTINGPROP_FLAGS = 3; // Write, optional
        public const int WPCBSETTINGPROP_VALUES = 4; // Write, optional
        #endregion

        #region DMSMWP_ASSOCOBJ
        // Flags
        public const uint DMSMWP_ASSOCOBJF_DONT_INHERIT = 0x00000001;
        /// <summary>
        /// The mask equals DONT_INHERIT because that is the only flag defined. Any new association
        /// flag must also be ORed into this mask, or code that masks with it will drop the new bit.
        /// </summary>
        public const uint DMSMWP_ASSOCOBJF_MASK_ALL = 0x00000001;

        // Properties
        public const int WPDMSASSOCPROP_ID = 0; // Read
        public const int WPDMSASSOCPROP_OBJTYPE = 1; // Read, mandatory
        public const int WPDMSASSOCPROP_OBJID = 2; // Read, Write, mandatory
        public const int WPDMSASSOCPROP_OBJGUID = 3; // Read, optional
        public const int WPDMSASSOCPROP_OBJFLAGS = 4; // Read, Write, optional
        #endregion

        #region DMSMWP_CONFBLOCK
        // Properties
        public const int WPCONFBLOCKPROP_ID = 6;          // Read-only. "write" is ignored
        /// <summary>
        /// ID is 6 rather than 0, and nothing uses 5, so code must not assume the identifier is the
        /// first property index or that the indices run without gaps.
        /// </summary>
        public const int WPCONFBLOCKPROP_NAME = 0;        // Read, Write ; mandatory         
        public const int WPCONFBLOCKPROP_DESCRIPTION = 1; // Read. Write ; optional
        public const int WPCONFBLOCKPROP_DISPNAME = 2;    // Read, Write   (this is implementation specific, for example, it could be an alias for a ConfigurationBlock. e.g. SubItem->Configuration.getProperty(SUBITEM_PROP_CONFIGURATION_NAME) is translated into name DMSMWP_CONFBLOCK_INFO_DISPLAYNAME)...
        public const int WPCONFBLOCKPROP_LEVEL = 3;       // Read. Type int, memberof eDmsMwpConfBlockLevelType_t
        public const int WPCONFBLOCKPROP_FLAGS = 4;       // Write, sets flags to the given value
        #endregion

        #region AADMSPROJF_TYPES
        // Units for defining a set of all parents from input: read/all currently supported on folders
        public const uint AADMSPROJF_PROJECTID = 0x00000001;   // PropId = AADMS_PROJECT_CODE
        public const uint AADMSPROJF_ENVID = 0x00000002;   // PropId = AADMS_PROJECT_ENVIRONMENT
        public const uint AADMSPROJF_PARENTID = 0x00000004;   // PropId = AADMS_PROJECT_PARENT_CODE
        public const uint AADMSPROJF_STORAGEID = 0x00000008;   // PropId = AADMS_PROJECT_STORAGE
        public const uint AADMSPROJF_MANAGERID = 0x00000010;   // PropId = AADMS_PROJECT_MANAGER,AADMS_PROJECT_MGR or AADMS_USER_ID
        /// <summary>
        /// The bits run in order up to 0x00000100, then jump to 0x00000400. 0x00000200 has no named
        /// constant here.
        /// </summary>
        public const uint AADMSPROJF_TYPEID = 0x00000020;   // PropId = AADMS_PROJECT_TYPE
        public const uint AADMSPROJF_WORKFLOW = 0x00000040;
        public const uint AADMSPROJF_NAME = 0x00000080;   // PropId = AADMS_PROJECT_NAME
        public const uint AADMSPROJF_DESC = 0x00000100;   // PropId = AADMS_PROJECT_DESCRIPTION
        public const uint AADMSPROJF_MGRTYPE = 0x00000400;   // PropId = AADMS_PROJECT_MGRTYPE
        public const uint AADMSPROJF_WSPACEPROFID = 0x00000800;   // PropId = AADMS_PROJECT_WSPACEPROFID
        public const uint AADMSPROJF_GUID = 0x00001000;   // PropId = AADMS_PROJECT_PROJGUID
        public const uint AADMSPROJF_COMPONENT_CLASSID = 0x00002000;   // PropId = AADMS_PROJECT_COMPONENT_CLASSID
        public const uint AADMSPROJF_PROJFLAGS = 0x00004000;   // PropId = AADMS_PROJECT_FLAGS
        public const uint AADMSPROJF_COMPONENT_INSTANCEID = 0x00008000;   // PropId = AADMS_PROJECT_COMPONENT_INSTANCEID

        // Combination of bits which can be updated when calling AaPrjSetProperties for an existing project
        // For a new project, bits 0..15
        public const uint AADMSPROJF_REQUIREDONCREATE = 0x00000088;   // PropId = AADMS_PROJECT_NAME,Environment

        // All bits
        public const uint AADMSPROJF_ALL = 0x0000FFFF;
        #endregion

        #region checkOutStatusCode
        public const string AADMS_CHECKED_OUT = "CO";
        public const string AADMS_COPIED_OUT = "CP";
        public const string AADMS_CHECKOUT_SHARED = "CS";
        public const string AADMS_CHECKOUT_SHARED_GOING = "CG";
        public const string AADMS_EXPORT_SHARED = "XS";
        public const string AADMS_EXPORT_SHARED_GOING = "XG";
        #endregion

        #region linkType
        /// <summary>
        /// No member is 0, so default(ManagerTypes) matches none of the named values.
        /// </summary>
        public enum ManagerTypes
        {
            AADMS_MGRTYPE_USER = 1,
            AADMS_MGRTYPE_GROUP = 2,
            AADMS_MGRTYPE_USERLIST = 3,
            AADMS_MGRTYPE_ALLUSERS = 4,
        }

        // Locations
        public const int LOC_PROP_PROJECTID = 1;
        public const int LOC_PROP_ITEMID = 2;             // read-only
        public const int LOC_PROP_STORAGEID = 3;             // read-only
        public const int LOC_PROP_SETID = 4;
        public const int LOC_PROP_USERID = 5;             // read-only
        public const int LOC_PROP_FILE_NAME = 6;             // read-only
        public const int LOC_PROP_NODE = 7;             // read-only
        public const int LOC_PROP_TIME = 8;             // read-only
        public const int LOC_PROP_TYPE = 9;
        public const int LOC_PROP_DIRECTORY = 10;            // read-only
        public const int LOC_PROP_DOCGUID = 11;           // read-only
        public const int LOC_PROP_FILEREVISION = 12;           // read-only
        public const int LOC_PROP_CHKLGUID = 13;	// read-only
        public const int LOC_PROP_FLAGS = 14;	// read-write (if pLocInfo), read-only (if pDocInfo)

        // Users
        public const int USER_PROP_ID = 1;
        public const int USER_PROP_NAME = 2;
        public const int USER_PROP_DESC = 3;
        public const int USER_PROP_PASSWORD = 4;
        public const int USER_PROP_EMAIL = 5;
        public const int USER_PROP_TYPE = 6;
        public const int USER_PROP_SECPROVIDER = 7;
        public const int USER_PROP_FLAGS = 8;
        public const int USER_PROP_CREATEDATE = 9;

        #endregion

        #region linkDataType

        /// <summary>
        /// None is the zero value, so an unset field of this type already reads as None.
        /// </summary>
        public enum ObjectTypeForLinkData
        {
            None = 0,
            DocumentByProject = 1,
            Document = 2,
            DocumentByWorkspace = 3,
            DocumentBySet = 4,
            DocumentByAttrRec = 5,
        }
        [Flags]
        public enum LinkDataSelectFlags : uint
        {
            Creator       = 0x00000001,
            CreateTime    = 0x00000002,
            Updater       = 0x00000004,
            UpdateTime    = 0x00000008,
            SysColsOnly   = 0x00000010,
            DocGuid       = 0x00000020,
        }
        /// <summary>
        /// The first member is 1, so default(LinkDataProperty) is 0 and does not name a property.
        /// </summary>
        public enum LinkDataProperty : int
        {
            TableID       = 1,
            ColumnID      = 2,
            ColumnType    = 3,
            ColumnLength  = 4,
            ColumnName    = 5,
            ColumnFormat  = 6,
            ColumnDescription = 7,
            ColumnNativeType = 8,
        }
        #endregion

        #region AAApiTypes.h
        [Flags]
        public enum FetchDocumentFlags : uint
        {
            /// <summary>
            /// CheckOut is 0, so HasFlag(CheckOut) is true for every value. A check-out is
            /// recognised by the absence of Export, CopyOut and the other mode bits, not by testing
            /// this member.
            /// </summary>
            CheckOut                                        = 0x00000000,
            Export                                          = 0x00000001,
            CopyOut                                         = 0x00000002,
            Refresh                                         = 0x00000004,
            Lock                                            = 0x00000008,
            UseUpToDateCopy                                 = 0x00000010,
            AcceptCheckouts                                 = 0x00000020,
            CopyOutMasters                                  = 0x00000040,
            AsSetMembers                                    = 0x00001000,
            ExportReferences                                = 0x00002000,
            ChangeSetId                                     = 0x00004000,
            UseVaultDirs                                    = 0x00008000,
            IgnoreMasters                                   = 0x00010000,
            GiveOut                                         = 0x00020000,
            MarkAsView                                      = 0x00040000,
            View                                            = 0x00080000,
            NoAuditTrail                                    = 0x00080000, 
            AddToMRU                                        = 0x00100000,
            IgnoreExport = 0x00400000,
            DO_NOT_CHANGE_SET_ID_FOR_CHECKED_OUT_REFERENCES = 0x00200000,
            /// <summary>
            /// The shared modes are composites. SHARED_EXPORT below is SHARED_CHECKOUT | Export,
            /// which is 0x01000000 | 0x00000001 = 0x01000001. Testing HasFlag(SHARED_CHECKOUT) is
            /// therefore also true for a shared export.
            /// </summary>
            SHARED_CHECKOUT                                 = 0x01000000,
            MASTER_AS_SET                                   = 0x10000000,
            IGNORE_REDLINE_REL                              = 0x20000000,
            NESTED_REFERENCES                               = 0x40000000,
            REDLINED_REFERENCES                             = 0x80000000,
            /// <summary>
            /// 0x00020100 is GiveOut (0x00020000) plus bit 0x00000100, which has no name of its
            /// own. HasFlag(GiveOut) is therefore true for SEND_TO_FOLDER.
            /// </summary>
            SEND_TO_FOLDER                                  = 0x00020100,
            SHARED_EXPORT                                   = SHARED_CHECKOUT | Export ,
        }

        [Flags]
        public enum ProjectCopyFlags : long
        {
            // These flags can be stored in ODS so therefore always append new flags and never enter them alphabetically!!!
            AAPRO_ARRAY_ATTRIBUTES              = 0x0000000000000010,// all
            AAPRO_ARRAY_TAKE_OWNERSHIP          = 0x0000000000000040,// SO/Parent-related
            AAPRO_ARRAY_COPY_WORKFLOW           = 0x0000000000001000,// SO/Parent-related
            AAPRO_ARRAY_COPY_ACCESS             = 0x0000000000002000,// SO/Parent-related
            AAPRO_ARRAY_COPY_MANAGER            = 0x0000000000004000,// SO/Parent-related
            AAPRO_ARRAY_COPY_STORAGE            = 0x0000000000008000,// SO/Parent-related
            AAPRO_ARRAY_COPY_ENV                = 0x0000000000010000,// SO/Parent-related
            AAPRO_ARRAY_COPY_VERSIONS           = 0x0000000000020000,// SO
            AAPRO_ARRAY_COMPONENTS              = 0x0000000000040000,// SO Project Component functionality
            AAPRO_ARRAY_COPY_SAVED_SRC          = 0x0000000000080000,// SO/Parent-related active saved searches
            AAPRO_ARRAY_COPY_RESOURCES          = 0x0000000000100000,// SO/Parent-related
            AAPRO_ARRAY_COPY_CONFBLOCKS         = 0x0000000000200000,// SO/Parent-related
            AAPRO_ARRAY_COPY_CONTENTS           = 0x0000000000400000,// SO/Parent-relatedall contents of the project!
            AAPRO_ARRAY_COPY_WS_PROFL           = 0x0000000000800000,// SO/Parent-related

            /// <summary>
            /// ALLOW_COPY_ALL is 0x80 and sits between the copy bits numerically. It is listed
            /// apart from them, so its position in the source says nothing about its value.
            /// </summary>
            AAPRO_ARRAY_ALLOW_COPY_ALL = 0x0000000000000080,

            AAPRO_ARRAY_FOR_COPY = 0x0000000010000000,  // to allow move between datasources
            AAPRO_ARRAY_NO_SELF_COPY = 0x0000000040000000,  // do not move the projects own documents, just the and related data (for merge beween gdr datasources )

        }
        public enum SubItemAccessFlags : int
        {
            SUBITEM_ACCESS_UNCHANGED = 0,

            // These next two flags don't make sense from an SDK standpoint. They are really just markers used
            // by the DesktopViewer explorer to cause it to go out & read the necessary property from the DB, since
            // it would be too inefficient in most cases to actually fetch the ACL with every subitem.  Since
            // for those two items you need to separately obtain the access for each level, it makes
            // more sense to do it in the explorer using the SubItemCriteriaInput.
            SUBITEM_ACCESS_STRIP_EXPT_PROJECTS = 14,
            /// <summary>
            /// These values are not declared as [Flags]. 15 happens to equal 14 | 1, but the two
            /// are separate markers and are compared as whole values.
            /// </summary>
            SUBITEM_ACCESS_STRIP_ALL = 15
        }

        public enum UserListProperty : int
        {
            // Property numbers for USER, USERLIST and GROUP objects
            ID          = 1,            // Read-only. 
            Name        = 2,            // Mandatory when setting.
            Description = 3,
            Type = 4,           // Read-only when getting except in CreateItem, Writable for connection attributes...
            Owner = 5,          // read-only
        };

        /// <summary>
        /// Starts at 1, so default(UserListTypes) is 0 and matches neither list kind.
        /// </summary>
        public enum UserListTypes
        { 
            AADMSUSRLST_ACCE = 1,
            AADMSUSRLST_ADDRBOOK = 2
        }

        /// <summary>
        /// The ODBC variants are separate codes, not ODBC combined with a base type. ODBC_Oracle is
        /// 20, whereas ODBC | Oracle would be 2 | 5 = 7, which is SqlServer.
        /// </summary>
        public enum DataSourceType : int
        {
            Unknown = 0,
            RIS=1,
            ODBC=2,
            Informix = 3,
            Ingres = 4,
            Oracle = 5,
            SqlAnywhere = 6,
            SqlServer= 7,
            Sybase = 8,
            DB2 = 9,
            Optinet = 10,
            Solid = 11,
            ODBC_Informix = 12,
            ODBC_Ingres = 16,
            ODBC_Oracle = 20,
            ODBC_SqlAnywhere = 24,
            ODBC_SqlServer = 28,
            ODBC_Sybase = 32,
            ODBC_DB2 = 36,
            ODBC_Solid = 44,
        };

        #endregion



        // Access rights
        [Flags]
        public enum AccessRightsFlags : int
        {
            /// <summary>
            /// NONE is the zero value, so HasFlag(AADMS_ACCESS_NONE) is true for every value. An
            /// empty rights set is tested by comparing with 0.
            /// </summary>
            AADMS_ACCESS_NONE = 0,
            AADMS_ACCESS_CNTRL = 1,                  // Administer
            AADMS_ACCESS_WRITE = 2,                  // Modify
            AADMS_ACCESS_READ = 4,                   // Read
            AADMS_ACCESS_FWRITE = 8,                  // Create folder
            AADMS_ACCESS_FREAD = 16,                 // Browse (expand)
            AADMS_ACCESS_CREATE = 32,                 // ? for create
            AADMS_ACCESS_DELETE = 64,                 // Delete
            AADMS_ACCESS_FREE = 128,                // ? for All
            AADMS_ACCESS_CWST = 256,                 // Change state status
            AADMS_ACCESS_OWNER = 512,                 // Object Owner
            /// <summary>
            /// 65535 sets all 16 low bits. HasFlag on any single right defined here, OWNER (512)
            /// included, is true for FULL.
            /// </summary>
            AADMS_ACCESS_FULL = 65535,              // Full control
            /// <summary>
            /// 382 is 0x17E, which is WRITE | READ | FWRITE | FREAD | CREATE | DELETE | CWST
            /// (2+4+8+16+32+64+256). CNTRL (1), FREE (128) and OWNER (512) are left out.
            /// </summary>
            AADMS_ACCESS_DEFAULT = 382,                // ? Remove AADMS_ACCESS_CNTRL, AADMS_ACCESS_FREE, AADMS_ACCESS_OWNER
        }

        // Access carriers
        public enum AccessCarrier
        {
            ACL_CARRIER_INVALID = 0,       // Never used        
            ACL_CARRIER_DOCUMENT = 1,       // Items and versions (Each version has it's own security control settings) 
            ACL_CARRIER_FOLDER = 2,       // Folders and Projects        
            ACL_CARRIER_ENVIRONMENT = 3,       // Environment and Common level        
            ACL_CARRIER_DATASOURCE = 4,       // Datasource level        
            ACL_CARRIER_WORKFLOW = 5,       // Workflow        
            ACL_CARRIER_WFL_STATE = 6,       // Different Workflow states        
            ACL_CARRIER_GLOBAL = 7,       // Global (datasource server)        
            ACL_CARRIER_GRANULAR_SECURITY = 8,       // Granular Security        
            ACL_CARRIER_GROUP = 9,       // Group        
            ACL_CARRIER_USER_LIST = 10       // User list, this refers to adding administrative users to items       
        }

        // Object types
        public enum AccessObjectTypes
        {
            /// <summary>
            /// This zero member is a real object type, not an "unset" marker, so
            /// default(AccessObjectTypes) already selects it.
            /// </summary>
            AADMSAOTYPE_USRIGNORES_ACCESSCTRL = 0,        // Access grants, denies and 'user ignores' 
            AADMSAOTYPE_ENV_PROJ = 1,        // Environment for folders and projects 
            AADMSAOTYPE_PROJECT = 2,        // Folders and projects 
            AADMSAOTYPE_ENV_DOC = 3,        // Environment for documents 
            AADMSAOTYPE_DOCUMENT = 4,        // Documents/items 
            AADMSAOTYPE_ODS_COMPONENT = 5,        // ODS components, datasources, workflows etc 
            AADMSAOTYPE_ADMIN_CONTROL = 6,        // Unsupported, DesktopAdmin module 
            AADMSAOTYPE_GROUP = 7,        // a Group object 
            AADMSAOTYPE_USERLIST = 8,        // a User List object 
            AADMSAOTYPE_TRANSMITTAL = 9         // Transmittal management 
        }

        // Attribute Linkage types
        public enum AttributeLinkageTypes
        {
            /// <summary>
            /// There is no zero member, so default(AttributeLinkageTypes) matches neither linkage.
            /// </summary>
            AADMS_EALNK_DOCUMENT = 1,       // attribute setting is stored against item access control
            AADMS_EALNK_ENVIRONMENT = 2        // attribute setting is stored against folder access control (default if no settings for document level setting)
        }
    }
}
