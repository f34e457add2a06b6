/*
 * Exposes three COM-visible methods that each open their own SQL Server connection from a
 * caller-supplied connection string and report the outcome as a returned string instead of
 * throwing. One looks up a database name in sys.databases. One reads an XML file, rewrites its
 * declared encoding and sends the whole document to a stored procedure once per /Versions/Version
 * element, then runs a second procedure. One reads an option value by key and version. No state is
 * shared between calls.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using System.Runtime.InteropServices;

namespace DBUtils
{
    public class DBUtils
    {
        /// <summary>
        /// Checks if the given database exists
        /// </summary>
        [ComVisible(true)]
        public string IsDBExists(string connectionString, string dbName)
        {
            // Stays "no" when the reader is null or returns no row.
            string res = "no";
            try
            {
                // check if db exists
                string chkDBCmdStr = "select name from sys.databases where name = @dbName";

                // Create db connection
                using (SqlConnection cnn = new SqlConnection(connectionString))
                {
                    cnn.Open();

                    using (SqlCommand chkDBCmd = new SqlCommand(chkDBCmdStr, cnn))
                    {
                        // A null name is sent as DBNull, so the equality test matches nothing and
                        // the result is "no".
                        chkDBCmd.Parameters.Add(new SqlParameter("@dbName", (object)dbName ?? DBNull.Value));

                        // Execute command
                        SqlDataReader DataReader = chkDBCmd.ExecuteReader(
                            System.Data.CommandBehavior.CloseConnection);

                        if (DataReader != null)
                        {
                            // Any returned row counts as a match; only existence is checked.
                            res = DataReader.Read() ? "yes" : "no";

                            DataReader.Close();
                            DataReader.Dispose();
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // The exception message replaces "yes"/"no", so callers tell failure apart only by
                // comparing against those two words.
                res = exp.Message;
            }
            return res;
        }

        /// <summary>
        /// Uploads fields in XML file to the database
        /// </summary>
        [ComVisible(true)]
        public string SyncConfig(string connectionString, string fieldsInVDCConfigXMLFilePath)
        {
            // Empty means success; any non-empty value is an error text.
            string res = string.Empty;

            try
            {
                if (File.Exists(fieldsInVDCConfigXMLFilePath))
                {
                    // open the XML file and load into a string
                    string XMLString = File.ReadAllText(fieldsInVDCConfigXMLFilePath);

                    // load the string into an XML document object
                    XmlDocument doc = new XmlDocument();
                    // Malformed content throws here and its message is returned.
                    doc.LoadXml(XMLString);

                    // change the encoding to UTF-16 (MSSQL XML format)
                    XmlDeclaration xmldecl = (XmlDeclaration)doc.FirstChild;
                    // The cast above throws when the document's first node is not a declaration,
                    // and that message is returned. The changed encoding appears only in the
                    // declaration text inside the InnerXml sent below.
                    xmldecl.Encoding = "UTF-16";

                    // get the XML version
                    XmlNodeList xnl = doc.SelectNodes("/Versions/Version");

                    string cmdStr = "dbo.Sync_update_config_values_xml";

                    using (SqlConnection cnn = new SqlConnection(connectionString))
                    {
                        cnn.Open();

                        // here we actually ask xml for all versions defined.
                        //  for general, the version name will be "general"
                        //  for other version, the version name will be the actual version number
                        if (xnl != null)
                        {
                            foreach (XmlNode node in xnl)
                            {
                                // A Version element without a name attribute throws here, ending
                                // the loop. Versions already sent stay applied because no
                                // transaction wraps the calls.
                                string VDCConfigVersion = node.Attributes["name"].Value;

                                using (SqlCommand cmd = new SqlCommand(cmdStr, cnn))
                                {
                                    // The same full document goes with each version name. For
                                    // example, two Version elements named general and 2 give two
                                    // calls with identical @xml and different @version.
                                    cmd.Parameters.Add(new SqlParameter("@xml", doc.InnerXml));
                                    cmd.Parameters.Add(new SqlParameter("@version", VDCConfigVersion));
                                    cmd.CommandType = CommandType.StoredProcedure;
                                    cmd.ExecuteNonQuery();
                                }
                            }
                        }

                        // update user_to_role table
                        cmdStr = "dbo.attach_user_to_su_role";
                        // Runs once after the loop, even when no Version elements exist, but only
                        // when the file was found.
                        using (SqlCommand cmd = new SqlCommand(cmdStr, cnn))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
                else
                {
                    // With no file, no connection is opened and nothing runs.
                    res = String.Format("cannot find file {0}", fieldsInVDCConfigXMLFilePath);
                }
            }
            catch (Exception exp)
            {
                res = exp.Message;
            }
            return res;
        }


        [ComVisible(true)]
        public string GetConfigValue(string connectionString, string key, string version)
        {
            string value = null;
            try
            {
                // A null or empty version becomes "general", the name used for general settings.
                string ver = string.IsNullOrEmpty(version) ? "general" : version;

                // The database is named in the query, so it does not depend on the connection
                // string's initial catalog.
                string cmdStr = "select option_value from telvatix.dbo.vdc_options where option_name = @key and version = @version";

                // Create db connection
                using (SqlConnection cnn = new SqlConnection(connectionString))
                {
                    cnn.Open();

                    using (SqlCommand cmd = new SqlCommand(cmdStr, cnn))
                    {
                        cmd.Parameters.Add(new SqlParameter("@key", (object)key ?? DBNull.Value));
                        cmd.Parameters.Add(new SqlParameter("@version", ver));

                        SqlDataReader DataReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);

                        // get value
                        if (DataReader != null)
                        {
                            if (DataReader.Read())
                            {
                                // Only the first row is read. A DBNull or non-string value makes
                                // this cast throw, which ends in null.
                                value = (string)DataReader.GetValue(0);
                            }

                            DataReader.Close();
                            DataReader.Dispose();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Every failure returns null, the same as a missing key.
                value = null;
            }
            return value;
        }
    }

}
