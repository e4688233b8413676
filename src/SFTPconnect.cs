/*
 * Holds one reused SFTP connection and offers helpers to list directory entry names, download a
 * remote file into memory, rename it, and parse a stream as XML. OpenSFTPConnection comes first,
 * and the helpers take the client it returns as a parameter.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Renci.SshNet;
using Renci.SshNet.Common;

namespace SFTPconnect
{
    public class SFTPconnect
    {
        /// <summary>
        /// Created on the first open call and reused after that, so host and credential arguments
        /// passed on later calls are ignored.
        /// </summary>
        private SftpClient sftpClient;

        public SftpClient OpenSFTPConnection(string host, int port, string username, string password)
        {
            if (sftpClient == null)
            {
                sftpClient = new SftpClient(host, port, username, password);
            }

            if (!sftpClient.IsConnected)
            {
                sftpClient.Connect();
            }

            return sftpClient;
        }

        #region Read XML
        public List<string> GetDirectories(SftpClient _SftpClient, string path)
        {
            return _SftpClient.ListDirectory(path).Select(n => n.Name).ToList();
        }

        public Stream DownloadFile(SftpClient _SftpClient, string sourcePath)
        {
            var MS = new MemoryStream();
            _SftpClient.DownloadFile(sourcePath, MS);

            // Rewinds after the download writes to the stream, so LoadXMLfile reads from the
            // start.
            MS.Position = 0;

            return MS;
        }


        public void MoveFile(SftpClient _SftpClient, string sourcePath, string destinationPath, bool isPosix)
        {
            _SftpClient.RenameFile(sourcePath, destinationPath, isPosix);
        }

        public XmlDocument LoadXMLfile(Stream XMLdoc)
        {
            var xmlDoc = new XmlDocument();
            // A null resolver stops the parser from loading external DTDs or entities.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(XMLdoc);

            return xmlDoc;
        }

        #endregion
    }
}
