/*
 * Declares P/Invoke bindings to the native dmscli.dll, dmawin.dll, dmsgen.dll and
 * PWManagedWorkspace.dll libraries. They cover logging in, sessions, folders, documents, data
 * buffers, SQL selects and workspace configuration blocks and variables. Most imports are public
 * externs called directly. The string-returning calls are private externs with an unsafe_ prefix,
 * wrapped by a public method of the native name that copies the text with Marshal.PtrToStringUni.
 * Many selects return a buffer handle (IntPtr) that accessor imports read by row index;
 * PWHelpers.getPWFolderAddress takes the handle, reads a property, then frees the buffer.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BeltaNo
{
    /// <summary>
    /// Every member is static or a nested type, so the class is only a namespace for the bindings
    /// and is never instantiated.
    /// </summary>
    public class PWWrappers
    {
        /// <summary>
        /// The private extern returns the raw native pointer; EntryPoint keeps the native name
        /// while the C# name carries the unsafe_ prefix, leaving the plain name free for the
        /// managed wrapper below.
        /// </summary>
        [DllImport("dmsgen.dll", EntryPoint = "aaApi_GetLastErrorDetail", CharSet = CharSet.Unicode)]
        private static extern IntPtr unsafe_aaApi_GetLastErrorDetail();
        /// <summary>
        /// PtrToStringUni reads UTF-16 characters up to the terminating null into a new managed
        /// string, and returns null when the pointer is IntPtr.Zero.
        /// </summary>
        public static String aaApi_GetLastErrorDetail()
        {
            return Marshal.PtrToStringUni(unsafe_aaApi_GetLastErrorDetail());
        }

        [DllImport("dmsgen.dll", EntryPoint = "aaApi_GetLastErrorMessage", CharSet = CharSet.Unicode)]
        private static extern IntPtr unsafe_aaApi_GetLastErrorMessage();
        /// <summary>
        /// Same pointer-to-string wrapping as the error detail call above, so a zero pointer yields
        /// null rather than an exception.
        /// </summary>
        public static String aaApi_GetLastErrorMessage()
        {
            return Marshal.PtrToStringUni(unsafe_aaApi_GetLastErrorMessage());
        }

        /// <summary>
        /// plProjectId is passed by reference as a pointer, so the native call writes the new
        /// project's id back into the caller's variable.
        /// </summary>
        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern bool aaApi_CreateProject(ref Int32 plProjectId, Int32 lParentId, Int32 lStorageId, Int32 lManagerId, Int32 lType, Int32 lWorkFlowId, Int32 lWorkspaceProfileId, Int32 lAccFromProject, string lpctstrName, string lpctstrDesc);

        [DllImport("dmscli.dll")]
        public static extern int aaApi_SelectDocumentsByProjectId(Int32 lProjectId);

        /// <summary>
        /// This import names dmscli.dll by absolute path while the others use the bare file name;
        /// the loader treats them as different paths, so both must resolve to a loadable file.
        /// </summary>
        [DllImport(@"C:\Program Files\Bentley\ProjectWise\bin\dmscli.dll")]
        public static extern bool aaApi_Initialize(uint ulModule);

        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern bool aaApi_AdminLogin(PWConstants.DataSourceType lDSType, string sDatasourceName, string lpctstrUsername, string lpctstrPassword);

        // LoginDlg Extended
        [DllImport("dmawin.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr aaApi_LoginDlgExt(IntPtr hWndParent, StringBuilder lpctstrTitle, UInt32 ulFlags, StringBuilder lptstrDataSource, Int32 lDSLength, StringBuilder lpctstrUsername, StringBuilder lpctstrPassword, StringBuilder lpctstrSchema);

        /// <summary>
        /// The title is passed as a StringBuilder, which marshals in and out as a UTF-16 buffer.
        /// </summary>
        [DllImport("dmawin.dll", CharSet = CharSet.Unicode)]
        public static extern int aaApi_SelectProjectDlg(IntPtr hWndParent, StringBuilder lpctstrTitle, Int32 lProjectId);

        /// <summary>
        /// The bool marshals as a 4-byte BOOL and the char, under CharSet.Unicode, as one UTF-16
        /// unit. getPWFolderAddress passes a StringBuilder of capacity 1024 together with
        /// lbufferLen 1024, so the two must stay equal when either changes.
        /// </summary>
        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern bool aaApi_GetProjectNamePath2(Int32 lProjectId, bool bUseDesc, char tchSeparator, StringBuilder lptstrBuffer, Int32 lbufferLen);

        /// <summary>
        /// Returns a handle; getPWFolderAddress passes it straight to
        /// aaApi_SelectDataSourceDataBufferByHandle.
        /// </summary>
        [DllImport("dmscli.dll")]
        public static extern IntPtr aaApi_GetActiveDatasource();

        [DllImport("dmscli.dll")]
        public static extern IntPtr aaApi_SelectDataSourceDataBufferByHandle(IntPtr hDatasource);

        /// <summary>
        /// Reads a text column of a data buffer at row lIdxRow. The wrapper copies the text into a
        /// managed string before returning. That copy lets getPWFolderAddress free the buffer right
        /// after reading property 7 and still use the URL.
        /// </summary>
        [DllImport("dmscli.dll", EntryPoint = "aaApi_DmsDataBufferGetStringProperty", CharSet = CharSet.Unicode)]
        private static extern IntPtr unsafe_aaApi_DmsDataBufferGetStringProperty(IntPtr hDataBuffer, Int32 lPropertyId, Int32 lIdxRow);
        public static String aaApi_DmsDataBufferGetStringProperty(IntPtr hDataBuffer, Int32 lPropertyId, Int32 lIdxRow)
        {
            return Marshal.PtrToStringUni(unsafe_aaApi_DmsDataBufferGetStringProperty(hDataBuffer, lPropertyId, lIdxRow));
        }

        /// <summary>
        /// Must be called once the values needed from a buffer have been read; getPWFolderAddress
        /// calls it right after its single property read.
        /// </summary>
        [DllImport("dmscli.dll")]
        public static extern void aaApi_DmsDataBufferFree(IntPtr hDataBuffer);		
		
		 /// <summary>
		 /// Takes a native pointer to release; CharSet has no effect here since no string is
		 /// passed.
		 /// </summary>
		 [DllImport("dmsgen.dll", CharSet = CharSet.Unicode)]
        public static extern bool aaApi_Free(IntPtr pointer);
		
		[DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
		public static extern bool aaApi_SetNumericSetting(Int32 lSettingId, Int32 lValue);
		
		[DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
		public static extern int aaApi_GetNumericSetting(Int32 lSettingId);
		
		/// <summary>
		/// The StringBuilder capacity should be at least lNameSize so the native side has room for
		/// the name it writes.
		/// </summary>
		[DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
		public static extern bool aaApi_GetActiveDatasourceName(StringBuilder lptstrName, int lNameSize);
		
		[DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
		public static extern int aaApi_GetProjectIdByNamePath(String lpctstrPath);
		
		/// <summary>
		/// Both plDocumentId and plAttributeId are written back through their ref pointers.
		/// lptstrWorkingFile receives text and must have capacity for lBufferSize, and bLeaveOut
		/// marshals as a 4-byte BOOL.
		/// </summary>
		[DllImport("dmscli.dll",CharSet = CharSet.Unicode)]
		public static extern bool aaApi_CreateDocument(ref int plDocumentId,
			int lProjectId, int lStorageId, int lFileType, int lItemType, 
			int lApplicationId, int lDepartmentId, int lWorkspaceProfileId, String lpctstrSourceFile, String lpctstrFileName,
			String lpctstrName, String lpctstrDesc, String lpctstrVersion,
			Boolean bLeaveOut, uint ulFlags, StringBuilder lptstrWorkingFile, int lBufferSize,
			ref int plAttributeId);

		/// <summary>
		/// A StringBuilder is used for an input extension, which is still marshalled as a UTF-16
		/// buffer.
		/// </summary>
		[DllImport("dmscli.dll", CharSet =CharSet.Unicode)]
		public static extern Int32 aaApi_GetFExtensionApplication(StringBuilder lpctstrExtension);

		/// <summary>
		/// Imported from dmawin.dll rather than dmscli.dll, unlike most project and document calls.
		/// </summary>
		[DllImport("dmawin.dll", CharSet = CharSet.Unicode)]
		public static extern Int32 aaApi_GetWorkspaceProfileId(Int32 lProjectId, Int32 lDocumentId);

		[DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
		public static extern Int32 aaApi_GetCurrentUserId();

		[DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
		public static extern Int32 aaApi_SelectStoragesForProject(Int32 projectId);
		
		[DllImport("dmscli.dll")]
		public static extern Int32 aaApi_GetDocumentNumericProperty(Int32 iPropertyId,Int32 lIndex);
		
		/// <summary>
		/// Private pointer import for the document string property, wrapped by the method below.
		/// </summary>
		[DllImport("dmscli.dll", EntryPoint = "aaApi_GetDocumentStringProperty", CharSet = CharSet.Unicode)]
		private static extern IntPtr unsafe_aaApi_GetDocumentStringProperty(Int32 iPropertyId, Int32 lIndex);
		public static String aaApi_GetDocumentStringProperty(Int32 iPropertyId, Int32 lIndex)
		{
			return Marshal.PtrToStringUni(unsafe_aaApi_GetDocumentStringProperty(iPropertyId, lIndex));
		}
		
		/// <summary>
		/// Same parameter shape as aaApi_CheckOutDocument but bound in dmawin.dll; the file name
		/// comes back in the StringBuilder sized by lBufferSize.
		/// </summary>
		[DllImport("dmawin.dll", CharSet = CharSet.Unicode)]
		public static extern bool aaApi_CopyOutDocument(Int32 lProjectNo, Int32 lDocumentId, String lpctstrWorkdir, StringBuilder lptstrFileName, Int32 lBufferSize);

		[DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
		public static extern bool aaApi_DeleteDocument(uint flags, Int32 projectId, Int32 documentId);
		
		[DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
		public static extern bool aaApi_CheckOutDocument(Int32 lProjectNo, Int32 lDocumentId, String lpctstrWorkdir, StringBuilder lptstrFileName, Int32 lBufferSize);

		/// <summary>
		/// pDocuments must point to unmanaged memory holding lCount entries built by the caller,
		/// and the work directory is passed as a StringBuilder here, unlike the single-document
		/// calls that take a String.
		/// </summary>
		[DllImport("dmawin.dll", CharSet = CharSet.Unicode)]
		public static extern bool aaApi_CheckOutDocuments(uint ulFlags, Int32 lCount, IntPtr pDocuments, StringBuilder lpctstrWorkdir, StringBuilder lptstrFileName, Int32 lBufferSize);

		[DllImport("dmscli.dll",CharSet=CharSet.Unicode)]
		public static extern bool aaApi_CheckInDocument(Int32 lProjectId, Int32 lDocumentId);
		
		[DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
		public static extern Int32 aaApi_SelectProject(Int32 lProjectId);

		[DllImport("dmscli.dll", EntryPoint = "aaApi_GetProjectStringProperty", CharSet = CharSet.Unicode)]
		private static extern IntPtr unsafe_aaApi_GetProjectStringProperty(Int32 iPropertyId, Int32 lIndex);
		/// <summary>
		/// Returns null when the native call yields a zero pointer.
		/// </summary>
		public static String aaApi_GetProjectStringProperty(Int32 iPropertyId, Int32 lIndex)
		{
			return Marshal.PtrToStringUni(unsafe_aaApi_GetProjectStringProperty(iPropertyId, lIndex));
		}

        // Managed Workspaces
        [DllImport("PWManagedWorkspace.dll", CharSet = CharSet.Unicode)]
        public static extern bool workspace_createConfBlock(String name, String desc, uint flags, PWConstants.eWorkspaceLevelType_t level, ref Int32 pConfBlockId);

		[DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
		public static extern Int32 aaApi_GetStorageId(Int32 lIndex);

		/// <summary>
		/// ppValues and pValueCount are both in/out. The IntPtr and UInt32 pair it updates has the
		/// same types as the pValInfo and valInfoCount parameters of the IntPtr overload of
		/// workspace_createConfBlockVar.
		/// </summary>
		[DllImport("PWManagedWorkspace.dll", CharSet = CharSet.Unicode)]
		public static extern bool workspace_createVarStringValue(ref IntPtr ppValues, ref UInt32 pValueCount, String pStringValue, PWConstants.eWorkspaceOperation_t opType, PWConstants.eWorkspaceValue_t valType);

		/// <summary>
		/// One of two overloads; this one takes the value information as a raw pointer, while the
		/// later overload takes a PWConstants.WorkspaceValueInfo instead. pVariableId receives the
		/// new variable's id.
		/// </summary>
		[DllImport("PWManagedWorkspace.dll", CharSet = CharSet.Unicode)]
		public static extern bool workspace_createConfBlockVar(Int32 confBlockId, UInt32 flags, String name, String desc, IntPtr pValInfo,
			UInt32 valInfoCount, Int32 previousVariableId, ref Int32 pVariableId);

        /// <summary>
        /// Returns a workspace buffer handle read by the workspace_getItemCountInDataBuffer and
        /// workspace_getDataBuffer accessors below.
        /// </summary>
        [DllImport("PWManagedWorkspace.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr workspace_selectConfBlocksByLevel(PWConstants.eWorkspaceLevelType_t level);

		[DllImport("PWManagedWorkspace.dll", CharSet = CharSet.Unicode)]
		public static extern int workspace_getItemCountInDataBuffer(IntPtr hWorkspaceBuffer);

        [DllImport("PWManagedWorkspace.dll", EntryPoint = "workspace_getDataBufferStringProperty", CharSet = CharSet.Unicode)]
        private static extern IntPtr unsafe_workspace_getDataBufferStringProperty(IntPtr hWorkspaceBuffer, Int32 iPropertyId, Int32 iIndex);
        /// <summary>
        /// Wraps the workspace buffer's string accessor like the dmscli buffer one, copying the
        /// text before returning.
        /// </summary>
        public static String workspace_getDataBufferStringProperty(IntPtr hWorkspaceBuffer, Int32 propertyId, Int32 iIndex)
        {
			return Marshal.PtrToStringUni(unsafe_workspace_getDataBufferStringProperty(hWorkspaceBuffer, propertyId, iIndex));
        }

		[DllImport("PWManagedWorkspace.dll", CharSet = CharSet.Unicode)]
		public static extern int workspace_getDataBufferNumericProperty(IntPtr hWorkspaceBuffer, Int32 propertyId, Int32 iIndex);

		[DllImport("PWManagedWorkspace.dll", CharSet = CharSet.Unicode)]
		public static extern bool workspace_deleteConfBlock(int confBlockId);
		
		/// <summary>
		/// The Guid is passed by reference, so the native side receives a pointer to its 16 bytes;
		/// pDmsAssocID is written back.
		/// </summary>
		[DllImport("PWManagedWorkspace.dll", CharSet = CharSet.Unicode)]
		public static extern bool workspace_createDmsAssocObject(Int32 objectType, ref Guid pObjectGuid, Int32 objectID, uint flags, ref Int32 pDmsAssocID);

		[DllImport("PWManagedWorkspace.dll", CharSet = CharSet.Unicode)]
		public static extern bool workspace_linkDmsAssocObjToConfBlock(Int32 objectID, Int32 csbID, Int32 prevCsbID);

		[DllImport("PWManagedWorkspace.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr workspace_selectDmsAssocObjectByID(Int32 objectType, ref Guid pObjectGuid, Int32 objectID);

		[DllImport("PWManagedWorkspace.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr workspace_selectDmsAssocObjectLinkingConfBlock(Int32 confBlockID);
		
		[DllImport("PWManagedWorkspace.dll", CharSet = CharSet.Unicode)]
		public static extern bool workspace_deleteConfBlockVars(Int32 confBlockID);
		
		[DllImport("PWManagedWorkspace.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr workspace_selectConfBlockVars(Int32 confBlockID);
		
		/// <summary>
		/// pValueInfo is written back as a native pointer for the value at valIdx.
		/// </summary>
		[DllImport("PWManagedWorkspace.dll", CharSet = CharSet.Unicode)]
		public static extern bool workspace_getValueInfoFromBuffer2(IntPtr hBuffer, Int32 valIdx, ref IntPtr pValueInfo);
		
		[DllImport("PWManagedWorkspace.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr workspace_selectConfBlockVar(Int32 varId);
		
		[DllImport("PWManagedWorkspace.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr workspace_getDataBufferBufferProperty(IntPtr hDataBuffer, Int32 lPropertyId, Int32 lIdxRow);
		
		/// <summary>
		/// Overload of workspace_createConfBlockVar that takes a PWConstants.WorkspaceValueInfo in
		/// place of the raw pointer; the other parameters match.
		/// </summary>
		[DllImport("PWManagedWorkspace.dll", CharSet = CharSet.Unicode)]
		public static extern bool workspace_createConfBlockVar(Int32 confBlockId, UInt32 flags, String name, String desc, PWConstants.WorkspaceValueInfo pValInfo,
			UInt32 valInfoCount, Int32 previousVariableId, ref Int32 pVariableId);
									  
		// *************** SQL api
		[DllImport(@"C:\Program Files\Bentley\ProjectWise\bin\dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern int aaApi_SqlSelect(string sqlString, IntPtr pColumnBind, ref int lplColCount);

		/// <summary>
		/// Reads one cell of the result set at iRow and iColumn; its import names dmscli.dll by
		/// bare file name while aaApi_SqlSelect above uses the absolute path.
		/// </summary>
		[DllImport("dmscli.dll", EntryPoint = "aaApi_SqlSelectGetData", CharSet = CharSet.Unicode)]
		private static extern IntPtr unsafe_aaApi_SqlSelectGetData(int iRow, int iColumn);
		public static String aaApi_SqlSelectGetData(int iRow,int iColumn)
		{
			return Marshal.PtrToStringUni(unsafe_aaApi_SqlSelectGetData(iRow, iColumn));
		}

        // *************** called by the sync tool (DorveVia)
        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern bool aaApi_Login(Int32 lDSType, String lpctstrDataSource, String lpctstrUsername, String lpctstrPassword, String lpctstrSchema);

        /// <summary>
        /// The session handle is a 32-bit unsigned value written through the ref pointer;
        /// aaApi_SetCurrentSession takes the same value back.
        /// </summary>
        [DllImport("dmscli.dll")]
        public static extern bool aaApi_GetCurrentSession(ref UInt32 phSession);

        [DllImport("dmscli.dll")]
        public static extern bool aaApi_SetCurrentSession(UInt32 hSession);

        /// <summary>
        /// Mirrors aaApi_GetProjectNamePath2 for a document: 4-byte BOOL, UTF-16 separator and a
        /// StringBuilder whose capacity should cover lBufferLen.
        /// </summary>
        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern bool aaApi_GetDocumentNamePath2(Int32 lProjectId, Int32 lDocumentId, bool bUseDesc, char tchSeparator, StringBuilder lptstrBuffer, Int32 lBufferLen);

        [DllImport("dmscli.dll")]
        public static extern Int32 aaApi_GetProjectNumericProperty(Int32 iPropertyId, Int32 lIndex);

        [DllImport("dmscli.dll")]
        public static extern Int32 aaApi_SelectChildProjects(Int32 lProjectId);

        /// <summary>
        /// bRecursive marshals as a 4-byte BOOL; the returned handle is read with
        /// aaApi_DmsDataBufferGetCount and the numeric and string property accessors.
        /// </summary>
        [DllImport("dmscli.dll")]
        public static extern IntPtr aaApi_SelectProjectDataBufferChilds2(Int32 lProjectId, bool bRecursive);

        [DllImport("dmscli.dll")]
        public static extern Int32 aaApi_DmsDataBufferGetCount(IntPtr hDataBuffer);

        [DllImport("dmscli.dll")]
        public static extern Int32 aaApi_DmsDataBufferGetNumericProperty(IntPtr hDataBuffer, Int32 lPropertyId, Int32 lIdxRow);

        /// <summary>
        /// Filters documents by many properties at once and returns a buffer handle; every string
        /// filter is marshalled as UTF-16.
        /// </summary>
        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr aaApi_SelectDocumentDataBufferByProp(Int32 lProjectId, Int32 lDocumentId, Int32 lStorageId, Int32 lFileType, Int32 lItemType, Int32 lApplicationId,
            String lpctstrName, String lpctstrFileName, String lpctstrDesc, String lpctstrVersion, Int32 lCreatorId, Int32 lUpdaterId, Int32 lLastUserId, Int32 lWorkspaceProfileId,
            String lpctstrFileUpdateTime, Int32 lWorkflowId, Int32 lStateId);

        /// <summary>
        /// plTargetDocumentId is written back through its pointer with the id of the copy.
        /// </summary>
        [DllImport("dmscli.dll", CharSet = CharSet.Unicode)]
        public static extern bool aaApi_CopyDocument(Int32 lSourceProjectId, Int32 lSourceDocumentId, Int32 lTargetProjectId, ref Int32 plTargetDocumentId,
            String lpctstrWorkdir, String lpctstrName, String lpctstrFileName, String lpctstrDesc, UInt32 ulFlags);

        /// <summary>
        /// The callback and user parameter are raw pointers, and plCount is written back by the
        /// native call.
        /// </summary>
        [DllImport("dmscli.dll")]
        public static extern bool aaApi_DeleteProject(Int32 lProjectId, Int32 lFlags, IntPtr fpCallBack, IntPtr aaUserParam, ref Int32 plCount);

        [DllImport("dmscli.dll")]
        public static extern bool aaApi_DeleteProjectById(Int32 lProjectId);

        [DllImport("dmscli.dll")]
        public static extern bool aaApi_UpgradeFolderToRichProject(IntPtr pProject, IntPtr hPropertyBuffer, bool bRecursive);

        /// <summary>
        /// Sequential layout keeps the six 4-byte fields in declaration order with no padding, so
        /// Marshal.SizeOf gives 6 × 4 = 24 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct AADMSPROJITEM
        {
            /// <summary>
            /// Unsigned flags, unlike the five signed id fields that follow.
            /// </summary>
            public UInt32 ulFlags;
            public Int32 lProjectId;
            public Int32 lEnvironmentId;
            public Int32 lStorageId;
            public Int32 lTypeId;
            public Int32 lWorkspaceProfileId;
        }
    }
}
