using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BeltaNo
{
    public class PWHelpers
    {
        /// <summary>
        /// Returns null if the path lookup fails or any call throws, so callers must handle null.
        /// </summary>
        public static string getPWFolderAddress(int folderID)
        {
            char separator = '\\';
            try
            {
                // This function provides the full path based on the folder ID
                StringBuilder buffer = new StringBuilder(1024);
                bool success = PWWrappers.aaApi_GetProjectNamePath2(folderID, false, separator, buffer, 1024);
                if (!success) return null;
                string sPWFolderAddress = buffer.ToString();

                //  Find out the datasource of the current folder
                IntPtr aHDatasource = PWWrappers.aaApi_GetActiveDatasource();
                IntPtr aHBuffer = PWWrappers.aaApi_SelectDataSourceDataBufferByHandle(aHDatasource);

                //' Get the URL of the datasource
                Int32 aPropertyId2 = 7;
                String sDatasourceURL = PWWrappers.aaApi_DmsDataBufferGetStringProperty(aHBuffer, aPropertyId2, 0);
                // PtrToStringUni has already copied the URL into a managed string, so freeing the
                // buffer here leaves sDatasourceURL intact.
                PWWrappers.aaApi_DmsDataBufferFree(aHBuffer); // the data buffer must be freed 

                // Example: a datasource URL "srv:ds" and a folder path "A\B" give
                // "pw:\\srv:ds\Documents\A\B".
                string sProjectAddress = "pw:\\\\" + sDatasourceURL + @"\Documents\" + sPWFolderAddress;

                return sProjectAddress;
                
            }
            catch (Exception)
            {
                
                return null;
            }
        }
    }
}
