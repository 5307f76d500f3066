using System.IO;

namespace Dratavo
{
    public static class FileComparer
    {
        /// <summary>
        /// Identical path strings count as equal without opening either file. The files are opened
        /// read/write, so each must allow that.
        /// </summary>
        public static bool CompareFiles(string file1, string file2)
        {
            if (file1 == file2)
            {
                return true;
            }

            int file1byte, file2byte;

            using (FileStream fs1 = new FileStream(file1, FileMode.Open))
            {
                using (FileStream fs2 = new FileStream(file2, FileMode.Open))
                {
                    // Check the file sizes. If they are not the same, the files
                    // are not the same.
                    if (fs1.Length != fs2.Length)
                    {
                        return false;
                    }
                    else
                    {
                        // Read and compare a byte from each file until either a
                        // non-matching set of bytes is found or until the end of
                        // file1 is reached.
                        do
                        {
                            // Read one byte from each file.
                            file1byte = fs1.ReadByte();
                            file2byte = fs2.ReadByte();
                        }
                        while ((file1byte == file2byte) && (file1byte != -1));
                    }
                }
            }

            // Return the success of the comparison. "file1byte" is 
            // equal to "file2byte" at this point only if the files are 
            // the same.
            return ((file1byte - file2byte) == 0);
        }
    }
}
