/*
 * Reads a binary file into 1 KB blocks, using either a file picked through a dialog or a given
 * path. Both loaders call File2Bytes and return the path on success or a message on failure, so
 * the returned string alone does not tell which happened. onlineupdate is true only when reading
 * succeeded, and readdata and clenx then hold the blocks and their count.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace LineArray.Tool
{
    class Update
    {
        public string UploadFile(string filter, out byte[][] readdata, out int clenx, out bool onlineupdate)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = filter;
            dialog.CheckFileExists = true;
            // The dialog result is not checked, so a cancelled dialog leaves FileName empty and
            // falls to the else branch.
            dialog.ShowDialog();
            if (!string.IsNullOrEmpty(dialog.FileName))
            {
                try
                {
                    readdata = File2Bytes(dialog.FileName, out clenx);
                    Debug.WriteLine("UploadFile success");
                    onlineupdate = true;
                    return dialog.FileName;
                }
                catch (Exception e)
                {
                    // On any read failure every output is reset to null, zero or false, and the
                    // exception message is returned in place of a path.
                    clenx = 0;
                    readdata = null;
                    onlineupdate = false;
                    return e.Message.ToString();
                }
            }
            else
            {
                clenx = 0;
                readdata = null;
                onlineupdate = false;
                return "Please enter the correct file";
            }
        }

        /// <summary>
        /// Works like UploadFile but reads the supplied path without showing a dialog.
        /// </summary>
        public string UploadFile1(string Path, out byte[][] readdata, out int clenx, out bool onlineupdate)
        {
            if (!string.IsNullOrEmpty(Path))
            {
                try
                {
                    readdata = File2Bytes(Path, out clenx);
                    Debug.WriteLine("UploadFile success");
                    onlineupdate = true;
                    return Path;
                }
                catch (Exception e)
                {
                    clenx = 0;
                    readdata = null;
                    onlineupdate = false;
                    return e.Message.ToString();
                }
            }
            else
            {
                clenx = 0;
                readdata = null;
                onlineupdate = false;
                return "Please enter the correct file";
            }
        }

        /// <summary>
        /// 将bin文件转化为字节
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns>临时字节数组</returns>
        public byte[][] File2Bytes(string path, out int clen)
        {
            // A missing file throws here, and the callers report its message.
            FileInfo fInfo = new FileInfo(path);
            long length = fInfo.Length;
            // Whole 1 KB blocks, rounded up: 1500 bytes gives 2 and 2048 bytes gives 2.
            clen = (int)((length + 1023) / 1024);
            byte[][] allbytes = new byte[clen][];
            using (FileStream fs = fInfo.OpenRead())
            {
                for (int u = 0; u < clen; u++)
                {
                    // New blocks start zeroed, so the last block is padded: a 1500-byte file fills
                    // 476 bytes of the second block and leaves 548 zeros.
                    allbytes[u] = new byte[1024];
                    fs.Read(allbytes[u], 0, 1024);
                }
                fs.Close();
            }
            return allbytes;
        }


    }

}
