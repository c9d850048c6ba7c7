/*
 * Runs batch jobs over a shared list of image file entries: stamping custom text or a formatted
 * date onto each picture, and renaming files by their collected date, by a random number or by a
 * running index. Each public job reports messages, progress, a UI refresh and completion by
 * raising its events through Invoke on the parent form, so a job can run off the form's thread
 * while handlers still run on it. Jobs that need dates first call CollectFiles, which fills each
 * entry's time from picture metadata or file system times. During a pass, missing files are
 * dropped from the list and entries for new files go to a temporary list, which MergeTwoList
 * appends back before the UI refresh. Each job ends by raising JobCompleted.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;


namespace FileRenaming
{
    /// <summary>
    /// One instance serves one form and one list, and its fields carry state between calls.
    /// Handlers for all four events should be attached before a job starts, since every report goes
    /// through the form's Invoke with the event's current delegate.
    /// </summary>
    public class WorkerClass
    {
        #region Local Declerations
        // Delegates Declarations
        public delegate void AddMessageDelegate(WorkerClass sender, string a_Message);
        public delegate void JobCompletedDelegate(WorkerClass sender);
        public delegate void UpdateProgressDelegate(WorkerClass sender);
        public delegate void UpdateUIDelegate();
        // Events to call information
        public event AddMessageDelegate AddMessage;
        /// <summary>
        /// Raised only after MergeTwoList, so a handler that reads the caller's list sees renamed
        /// entries under their new names.
        /// </summary>
        public event UpdateUIDelegate UpdateUI;
        public event JobCompletedDelegate JobCompleted;
        /// <summary>
        /// Raised after Progress is incremented, so a handler can read Progress and MaxProgress
        /// from the sender to show the current position.
        /// </summary>
        public event UpdateProgressDelegate UpdateProgress;
        #endregion

        #region Public Properties
        /// <summary>
        /// Jobs that call CollectFiles set this to twice the file count, because each file ticks
        /// once while dates are collected and once in the job pass. For example, 4 files give a
        /// maximum of 8 and a progress of 4 after collection. Files dropped as missing in the first
        /// pass tick only once, so Progress can finish below this value.
        /// </summary>
        public int MaxProgress { get { return m_MaxProgress; } }
        public int Progress { get { return m_Progress; } }
        #endregion
        #region Local variables
        // user interface variables
        Form m_ParentForm;
        // local variables
        bool m_bAppendMode;
        // Configuration data
        Configuration m_Configuration;
        // List of files
        List<FileProperties> m_FileNamesList = new List<FileProperties>();
        /// <summary>
        /// Holds entries for files produced during the current pass. MergeTwoList appends them to
        /// the main list and clears this one.
        /// </summary>
        List<FileProperties> m_TempFileNamesList = new List<FileProperties>();
        // Shared varaible
        string sMessage;
        int m_Progress = 0;
        int m_MaxProgress = 0;
        #endregion

        #region Constructor
        /// <summary>
        /// Parameterised constructor for the worker class
        /// </summary>
        public WorkerClass(Form a_ParentForm,Configuration a_Configuration, bool a_bAppendMode, ref List<FileProperties> a_FileNamesList)
        {
            m_ParentForm = a_ParentForm;
            m_Configuration = a_Configuration;
            m_bAppendMode = a_bAppendMode;
            // The caller's list object is kept, not copied, so the removals and merges done by the
            // jobs change the list the caller holds.
            m_FileNamesList = a_FileNamesList;
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Stamps the configured custom text on every existing file. No dates are needed, so
        /// CollectFiles is not called and the maximum progress is just the file count.
        /// </summary>
        public void AddCustomText()
        {
            try
            {
                m_Progress = 0;
                // Cleared first so entries left over from an earlier job are not merged into the
                // list a second time.
                m_TempFileNamesList.Clear();
                if (m_FileNamesList.Count != 0)
                {
                    m_MaxProgress = m_FileNamesList.Count;
                    int counter = 0;
                    sMessage = "Modifing picture and adding custom text" + Environment.NewLine;
                    vAddMessage(sMessage);
                    for (int j = 0; j < m_FileNamesList.Count; j++)
                    {
                        vUpdateProgress();
                        FileProperties fp = m_FileNamesList[j];
                        if (File.Exists(fp.m_sFileName))
                        {
                            // Each picture gets its own helper built from the entry, the temporary
                            // list, the text, and the prefix, font, colour and position from the
                            // configuration. A false result from AddTextToImage counts as one
                            // error in the final message.
                            ImageHelper imgHelper = new ImageHelper(fp, m_TempFileNamesList, m_Configuration.m_szCustomText, m_Configuration.m_szFilePrefix, m_Configuration.FontOption(), m_Configuration.m_FontColor, m_Configuration.m_TextPosition);
                            if (!imgHelper.AddTextToImage())
                                ++counter;
                        }
                        else
                        {
                            sMessage = "File doesn't exist : " + fp.m_sFileName + Environment.NewLine;
                            vAddMessage(sMessage);
                            // Removing at j and stepping j back makes the next entry, which slides
                            // into slot j, get checked. Missing files are reported here but not
                            // counted as errors.
                            m_FileNamesList.RemoveAt(j);
                            --j;
                        }
                    }
                    sMessage = "Completed modifing picture and adding custom text" + " with " + counter + " erros" + Environment.NewLine;
                    vAddMessage(sMessage);
                }
                // Runs even for an empty list. The temporary list was cleared above, so in that
                // case nothing is added.
                MergeTwoList();
                vUpdateUI();
            }
            catch(ThreadAbortException ex)
            {
                // An abort of the worker thread is reported to the form with the code 10004.
                sMessage = "Error occured 10004" + Environment.NewLine;
                vAddMessage(sMessage);
                Console.WriteLine("ThreadAbortException caught.");
            }
            // Sits after the try block, so completion is signalled once the job or its handled
            // abort is done.
            vJobCompleted();
        }

        /// <summary>
        /// Collects each file's date first, then stamps it onto the picture as text formatted by
        /// the configured date format.
        /// </summary>
        public void ModifyFiles()
        {
            try
            {
                m_Progress = 0;
                // The maximum is taken before CollectFiles drops any missing files, so it counts
                // every entry present at the start.
                m_MaxProgress = m_FileNamesList.Count * 2;
                CollectFiles();
                m_TempFileNamesList.Clear();
                if (m_FileNamesList.Count != 0)
                {
                    int counter = 0;
                    sMessage = "Modifing picture and adding date of creation" + Environment.NewLine;
                    vAddMessage(sMessage);
                    for (int i = 0; i < m_FileNamesList.Count; i++)
                    {
                        vUpdateProgress();
                        FileProperties fp = m_FileNamesList[i];
                        if (File.Exists(fp.m_sFileName))
                        {
                            string szDateTime = "";
                            try
                            {
                                // The date is formatted from the configured format and custom
                                // format. Any exception here, whether from formatting or from the
                                // image helper, is reported as an invalid format and counted as
                                // one error.
                                szDateTime = DateTimeFormatConfigurator.DateFormatResult(fp.m_dtCreationTime, m_Configuration.m_DateFormat, m_Configuration.m_szCustomFormat);
                                ImageHelper imgHelper = new ImageHelper(fp, m_TempFileNamesList, szDateTime, m_Configuration.m_szFilePrefix, m_Configuration.FontOption(), m_Configuration.m_FontColor, m_Configuration.m_TextPosition);
                                if (!imgHelper.AddTextToImage())
                                    ++counter;
                            }
                            catch
                            {
                                sMessage = "Invalid DateTime Format" + Environment.NewLine;
                                vAddMessage(sMessage);
                                
                                ++counter;
                            }
                        }
                        else
                        {
                            // As in AddCustomText, the entry is removed and the index stepped
                            // back, and the missing file is not counted as an error.
                            sMessage = "File doesn't exist : " + fp.m_sFileName + Environment.NewLine;
                            vAddMessage(sMessage);
                            m_FileNamesList.RemoveAt(i);
                            --i;
                        }
                    }
                    sMessage = "Completed modifing picture and adding date of creation" + " with " + counter + " erros" + Environment.NewLine;
                    vAddMessage(sMessage);
                }
                MergeTwoList();
                vUpdateUI();
            }
            catch (ThreadAbortException ex)
            {
                sMessage = "Error occured 10004" + Environment.NewLine;
                vAddMessage(sMessage);
                Console.WriteLine("ThreadAbortException caught.");
            }
            vJobCompleted();
        }

        /// <summary>
        /// Fills m_dtCreationTime for every existing entry whose date has not been collected yet
        /// and ticks progress once per entry. Entries already flagged are skipped, so a second job
        /// on the same list reuses dates gathered earlier.
        /// </summary>
        private void CollectFiles()
        {
            GC.Collect();
            if (m_FileNamesList.Count > 0)
            {
                // collect files first
                sMessage = "Collecting files date information started..." + Environment.NewLine;
                vAddMessage(sMessage);
                DateTime dtStart = DateTime.Now;
                for (int ifiles = 0; ifiles < m_FileNamesList.Count; ++ifiles)
                {
                    vUpdateProgress();
                    FileProperties fp = m_FileNamesList[ifiles];
                    if (File.Exists(fp.m_sFileName))
                    {
                        if (!fp.m_bDataCollected)
                        {
                            // In picture-taken mode the original date is read from the image
                            // metadata. Every other mode reads a file system time through
                            // GetFileDateTime.
                            if (m_Configuration.m_FirstDataCollectionMode == Configuration.DataCollectionModes.DTPictureTaken)
                            {
                                gma.Drawing.ImageInfo.Info imageInfo = new gma.Drawing.ImageInfo.Info(fp.m_sFileName);
                                try
                                {
                                    // If reading DTOrig throws ArgumentNullException, the entry
                                    // falls back to the configured second mode. Any other
                                    // exception leaves this method and ends up in the calling
                                    // job's handler.
                                    fp.m_dtCreationTime = imageInfo.DTOrig;
                                    fp.m_bDataCollected = true;
                                }
                                catch (ArgumentNullException ex)
                                {
                                    vAddMessage(fp.m_sFileName);
                                    vAddMessage("-> Originale DateTime Not found in the file using second option" + Environment.NewLine);
                                    // If the second mode is not one of the three file times
                                    // handled by GetFileDateTime, the entry gets the default
                                    // DateTime value but is still flagged as collected.
                                    fp.m_dtCreationTime = GetFileDateTime(fp.m_sFileName, m_Configuration.m_SecondDataCollectionMode);
                                    fp.m_bDataCollected = true;
                                }
                                imageInfo.Image.Dispose();
                                imageInfo = null;
                                GC.Collect();
                            }
                            else
                            {
                                // The flag is set even though the date may be the default value,
                                // so later jobs won't read this file again.
                                fp.m_dtCreationTime = GetFileDateTime(fp.m_sFileName, m_Configuration.m_FirstDataCollectionMode);
                                fp.m_bDataCollected = true;
                            }
                        }
                    }
                    else
                    {
                        sMessage = "File doesn't exist : " + fp.m_sFileName + Environment.NewLine;
                        vAddMessage(sMessage);
                        // Missing files are dropped from the shared list during collection, so the
                        // job pass that follows never sees them.
                        m_FileNamesList.RemoveAt(ifiles);
                        --ifiles;
                    }
                }
                GC.Collect();
                DateTime dtEnd = DateTime.Now;
                // Elapsed time is measured with wall-clock DateTime.Now, and TimeSpan.ToString
                // gives a value such as hours:minutes:seconds with fractions.
                TimeSpan tsDuration = dtEnd - dtStart;
                vAddMessage("Collecting Files information completed in " + tsDuration.ToString() + Environment.NewLine);
            }
        }

        /// <summary>
        /// Renames every existing file to the prefix plus a random zero-padded number in its own
        /// folder. It does not call CollectFiles, so the maximum progress is the file count.
        /// </summary>
        public void RenameRandom()
        {
            try
            {
                m_MaxProgress = m_FileNamesList.Count;
                m_Progress = 0;
                if (m_FileNamesList.Count > 0)
                {
                    GC.Collect();
                    sMessage = "Renaming file with random order started..." + Environment.NewLine;
                    vAddMessage(sMessage);
                    m_FileNamesList.Sort();
                    int counter = 0;
                    Random r = new Random();

                    // Records every number handed out in this run, keyed by the number, so no two
                    // files in the run get the same one even if they sit in different folders.
                    SortedList<int, int> oRadomCheck = new SortedList<int, int>(m_FileNamesList.Count);
                    int ihigh = m_FileNamesList.Count * 2;
                    int iHighDivision = ihigh;
                    int iLowDivision = 0;
                    // The placeholders are the directory, the separator, the prefix, the padded
                    // number and the extension.
                    string szRandomFileFormat = "{0}{1}{2}{3:";
                    // Builds the zero padding for the random number: one "0" per pass while the
                    // low counter stays below the high value, which is divided by ten and rounded
                    // up each pass. For 5 files ihigh is 10: the first pass adds a "0" and makes
                    // it 1, the second stops, so the format becomes "{0}{1}{2}{3:0}{4}".
                    for (iHighDivision = ihigh, iLowDivision = 0; iLowDivision < iHighDivision; iHighDivision = (int)Math.Ceiling((decimal)iHighDivision / 10), ++iLowDivision)
                    {
                        szRandomFileFormat += "0";
                    }
                    // With 50 files, ihigh is 100. The loop adds a zero while 0 < 100 and while 1
                    // < 10, then stops at 2 < 1, so the format holds {3:00} and the number 7
                    // becomes "07", giving a name such as dir\R07.jpg for the prefix R.
                    szRandomFileFormat += "}{4}";
                    for (int i = 0; i < m_FileNamesList.Count; ++i)
                    {
                        vUpdateProgress();
                        FileProperties fp = m_FileNamesList[i];
                        if (File.Exists(fp.m_sFileName))
                        {
                            bool bSucceeded = true;
                            //now calculate unsed index
                            String szDirectory = Path.GetDirectoryName(fp.m_sFileName);
                            String szExtension = Path.GetExtension(fp.m_sFileName);
                            int irandomLimit = r.Next(0, m_FileNamesList.Count);
                            int irandomValue = 0;
                            String szFileName;
                            int iDraws = 0;
                            do
                            {
                                // Numbers fall between 1 and ihigh - 1, leaving roughly twice as
                                // many slots as files so the redraw loop ends quickly. A number
                                // held by an existing file, maybe this one, is drawn again at most
                                // ihigh times, since the folder may hold every number.
                                irandomValue = r.Next(1, ihigh);
                                szFileName = String.Format(szRandomFileFormat, szDirectory, Path.DirectorySeparatorChar, m_Configuration.m_szFilePrefix, irandomValue, szExtension);
                            } while (oRadomCheck.TryGetValue(irandomValue, out irandomLimit) || (File.Exists(szFileName) && ++iDraws < ihigh));
                            // Add would throw on a duplicate key, but the loop above only ends
                            // with a number not yet in the list.
                            oRadomCheck.Add(irandomValue, irandomValue);
                            sMessage = "Completed";
                            try
                            {
                                // When the draw limit ran out on a name held by another file, an
                                // _001-style suffix is found. A target equal to the current name,
                                // ignoring case, is moved onto itself unchanged.
                                if(File.Exists(szFileName) && fp.m_sFileName.ToLower().CompareTo(szFileName.ToLower()) != 0)
                                {
                                    szFileName = GetNewFileNameWithIndex(szFileName);
                                }
                                File.Move(fp.m_sFileName, szFileName);
                                FileProperties oRenamedFile = new FileProperties();
                                oRenamedFile.m_sFileName = szFileName;
                                m_TempFileNamesList.Add(oRenamedFile);
                                // After a successful move the old entry always leaves the list and
                                // comes back through the temporary list under its new name.
                                m_FileNamesList.RemoveAt(i);
                                --i;
                            }
                            catch
                            {
                                sMessage = "Error";
                                ++counter;
                                bSucceeded = false;
                            }
                            if (!bSucceeded)
                            {
                                sMessage = "Error Renaming file " + fp.m_sFileName + " to " + szFileName + Environment.NewLine;
                                vAddMessage(sMessage);
                            }
                        }
                        else
                        {
                            sMessage = "File doesn't exist : " + fp.m_sFileName + Environment.NewLine;
                            vAddMessage(sMessage);
                            m_FileNamesList.RemoveAt(i);
                            // Unlike the stamping jobs, the rename jobs count a missing file as an
                            // error.
                            ++counter;
                            --i;
                        }
                    }
                    MergeTwoList();
                    vUpdateUI();
                    // The count covers both failed moves and missing files.
                    sMessage = "Renaming completed with " + counter + " error" + Environment.NewLine;
                    vAddMessage(sMessage);
                }
            }
            catch (ThreadAbortException ex)
            {
                sMessage = "Error occured 10002" + Environment.NewLine;
                vAddMessage(sMessage);
                Console.WriteLine("ThreadAbortException caught.");
            }
            vJobCompleted();
        }

        /// <summary>
        /// Renames each file to its folder plus the prefix, its collected date formatted by
        /// FileNameDateTimeFormat and, in append mode, an underscore and the old name, keeping the
        /// extension.
        /// </summary>
        public void RenameFiles()
        {
            try
            {
                m_MaxProgress = m_FileNamesList.Count * 2;
                m_Progress = 0;
                CollectFiles();
                if (m_FileNamesList.Count > 0)
                {
                    m_TempFileNamesList.Clear();
                    GC.Collect();
                    sMessage = "Renaming file started..." + Environment.NewLine;
                    vAddMessage(sMessage);
                    m_FileNamesList.Sort();
                    int counter = 0;
                    for (int i = 0; i < m_FileNamesList.Count; ++i)
                    {
                        vUpdateProgress();
                        FileProperties fp = m_FileNamesList[i];
                        if (File.Exists(fp.m_sFileName))
                        {
                            // Entries without collected data are left as they are and are not
                            // counted.
                            if (fp.m_bDataCollected)
                            {
                                bool bSucceeded = true;
                                String szAppendText = "";
                                if (m_bAppendMode)
                                {
                                    szAppendText = "_" + Path.GetFileNameWithoutExtension(fp.m_sFileName);
                                }
                                String szFileName = Path.GetDirectoryName(fp.m_sFileName);
                                // For C:\pics\a.jpg with prefix X in append mode, the result is
                                // C:\pics\X, the formatted time, then _a.jpg.
                                String szSuffixDateTime = fp.m_dtCreationTime.ToString(m_Configuration.FileNameDateTimeFormat);
                                szFileName = szFileName + Path.DirectorySeparatorChar + m_Configuration.m_szFilePrefix + szSuffixDateTime + szAppendText + Path.GetExtension(fp.m_sFileName);
                                sMessage = "Completed";
                                try
                                {
                                    // Two files with the same time map to the same name, so the
                                    // second one gets a suffix from GetNewFileNameWithIndex, such
                                    // as _001 before the extension.
                                    if (File.Exists(szFileName) && fp.m_sFileName.ToLower().CompareTo(szFileName.ToLower()) != 0)
                                    {
                                        szFileName = GetNewFileNameWithIndex(szFileName);
                                    }
                                    File.Move(fp.m_sFileName, szFileName);
                                    // The entry is replaced only when the old name no longer
                                    // exists, so a rename to the same name keeps its place and is
                                    // not added twice when the lists are merged.
                                    if (!File.Exists(m_FileNamesList[i].m_sFileName))
                                    {
                                        FileProperties oRenamedFile = new FileProperties();
                                        oRenamedFile.m_sFileName = szFileName;
                                        m_TempFileNamesList.Add(oRenamedFile);
                                        m_FileNamesList.RemoveAt(i);
                                        --i;
                                    }
                                }
                                catch
                                {
                                    sMessage = "Error";
                                    ++counter;
                                    bSucceeded = false;
                                }
                                if (!bSucceeded)
                                {
                                    sMessage = "Error Renaming file " + fp.m_sFileName + " to " + szFileName + Environment.NewLine;
                                    vAddMessage(sMessage);
                                }
                            }
                        }
                        else
                        {
                            // The entry is dropped, counted as an error, and the index stepped
                            // back so the next entry is not skipped.
                            sMessage = "File doesn't exist : " + fp.m_sFileName + Environment.NewLine;
                            vAddMessage(sMessage);
                            m_FileNamesList.RemoveAt(i);
                            ++counter;
                            --i;
                        }
                    }
                    // Renamed entries go to the end of the list, after the files that kept their
                    // names or failed.
                    MergeTwoList();
                    vUpdateUI();
                    sMessage = "Renaming completed with " + counter + " error" + Environment.NewLine;
                    vAddMessage(sMessage);
                }
            }
            catch (ThreadAbortException ex)
            {
                sMessage = "Error occured 10002" + Environment.NewLine;
                vAddMessage(sMessage);
                Console.WriteLine("ThreadAbortException caught.");
            }
            vJobCompleted();
        }

        /// <summary>
        /// Collects dates, sorts the list, then renames each file to the prefix followed by an
        /// ever-increasing index. The index is never reset inside the pass, so an index skipped
        /// after a failed try is not reused.
        /// </summary>
        public void AddIndexToFileName()
        {
            try
            {
                m_MaxProgress = m_FileNamesList.Count * 2;
                m_Progress = 0;
                CollectFiles();
                if (m_FileNamesList.Count > 0)
                {
                    m_TempFileNamesList.Clear();
                    GC.Collect();
                    sMessage = "Renaming file based on index started..." + Environment.NewLine;
                    vAddMessage(sMessage);
                    m_FileNamesList.Sort();
                    int ierrors = 0;
                    // The first name uses 10000001. With prefix IMG, b.jpg becomes
                    // IMG10000001.jpg, or IMG10000001_b.jpg in append mode. All indexes keep eight
                    // digits up to 99999999, so the names sort in numeric order.
                    int iFileIndex = 10000000;
                    for (int ifiles = 0; ifiles < m_FileNamesList.Count; ++ifiles)
                    {
                        vUpdateProgress();
                        bool bSucceeded = false;
                        FileProperties aFileInfo = m_FileNamesList[ifiles];
                        if (File.Exists(aFileInfo.m_sFileName))
                        {
                            if (aFileInfo.m_bDataCollected)
                            {
                                // Retries with the next index while the move fails on a name
                                // already taken by an existing file, so that index is skipped;
                                // every failed try counts as an error. A move that fails for
                                // another reason leaves the file as it is.
                                while (!bSucceeded)
                                {
                                    iFileIndex = iFileIndex + 1;
                                    String szNewFileName = "";
                                    try
                                    {
                                        String szAppendText = "";
                                        if (m_bAppendMode)
                                        {
                                            szAppendText = "_" + Path.GetFileNameWithoutExtension(aFileInfo.m_sFileName);
                                        }
                                        szNewFileName = Path.GetDirectoryName(aFileInfo.m_sFileName);
                                        szNewFileName = szNewFileName + Path.DirectorySeparatorChar + m_Configuration.m_szFilePrefix + iFileIndex + szAppendText + Path.GetExtension(aFileInfo.m_sFileName);
                                        File.Move(aFileInfo.m_sFileName, szNewFileName);
                                        FileProperties oRenamedFile = new FileProperties();
                                        oRenamedFile.m_sFileName = szNewFileName;
                                        m_TempFileNamesList.Add(oRenamedFile);
                                        // The moved file leaves the working list, as in the other
                                        // renames, and comes back under its new name on the merge.
                                        m_FileNamesList.RemoveAt(ifiles);
                                        --ifiles;
                                        bSucceeded = true;
                                    }
                                    catch
                                    {
                                        // Each failed try counts as one error. The loop stops when
                                        // the target does not exist, because another try with the
                                        // next index would fail for the same reason.
                                        ++ierrors;
                                        if (!File.Exists(szNewFileName))
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // A missing file is reported, dropped and counted, and the index is
                            // stepped back.
                            sMessage = "File doesn't exist : " + aFileInfo.m_sFileName + Environment.NewLine;
                            vAddMessage(sMessage);
                            m_FileNamesList.RemoveAt(ifiles);
                            ++ierrors;
                            --ifiles;
                        }
                    }
                    MergeTwoList();
                    vUpdateUI();
                    sMessage = "Renaming file based on index completed with " + ierrors + " Error" + Environment.NewLine;
                    vAddMessage(sMessage);
                }
            }
            catch
            {
                // This catch takes every exception, not only thread aborts, and reports each one
                // with the code 10005.
                sMessage = "Error occured 10005" + Environment.NewLine;
                vAddMessage(sMessage);
            }
            vJobCompleted();
        }
        #endregion        
        #region Private Methods
        /// <summary>
        /// Appends the entries gathered during a pass to the end of the main list in the order they
        /// were added, then empties the temporary list so a later merge won't add them again.
        /// </summary>
        private void MergeTwoList()
        {
            for (int i = 0; i < m_TempFileNamesList.Count; ++i)
            {
                m_FileNamesList.Add(m_TempFileNamesList[i]);
            }
            m_TempFileNamesList.Clear();
        }
        /// <summary>
        /// Maps a file-time mode to the matching FileInfo time. Any other mode, including picture
        /// taken, returns the default DateTime value.
        /// </summary>
        private DateTime GetFileDateTime(String a_file_name, Configuration.DataCollectionModes a_Mode)
        {
            DateTime dtToReturn = new DateTime();
            FileInfo fileinfo = new FileInfo(a_file_name);
            if (a_Mode == Configuration.DataCollectionModes.DTFileCreationTime)
            {
                dtToReturn = fileinfo.CreationTime;
            }
            else if (a_Mode == Configuration.DataCollectionModes.DTFileLastAccessTime)
            {
                dtToReturn = fileinfo.LastAccessTime;
            }
            else if (a_Mode == Configuration.DataCollectionModes.DTFileLastWriteTime)
            {
                dtToReturn = fileinfo.LastWriteTime;
            }
            return dtToReturn;
        }

        /// <summary>
        /// Invoke runs the handler on the form's thread and blocks this thread until it returns, so
        /// messages arrive in the order they were sent.
        /// </summary>
        private void vAddMessage(String a_Message)
        {
            m_ParentForm.Invoke(AddMessage, new object[] { this, a_Message });
        }

        private void vUpdateUI()
        {
            // Called with no arguments because UpdateUIDelegate takes none.
            m_ParentForm.Invoke(UpdateUI);
        }

        private void vJobCompleted()
        {
            m_ParentForm.Invoke(JobCompleted, new object[] { this });
        }

        private void vUpdateProgress()
        {
            // The count rises before the event, so the first tick a handler sees is 1 and the last
            // one for a full pass equals the number of entries visited.
            ++m_Progress;
            m_ParentForm.Invoke(UpdateProgress, new object[] { this });
        }

        /// <summary>
        /// Finds a free variant of a taken name by adding an underscore and a three-digit index
        /// before the extension. C:\d\X.jpg becomes C:\d\X_001.jpg, or X_002.jpg if that one exists
        /// too.
        /// </summary>
        private String GetNewFileNameWithIndex(String a_FileName)
        {
            String szFileName = a_FileName;
            String szPathWithoutExtension = Path.GetDirectoryName(a_FileName) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(a_FileName);
            String szExtension = Path.GetExtension(a_FileName);
            // Tries indexes 1 to 999. If all of them are taken, the last name tried, ending in
            // _999, is returned anyway and the move that follows fails and counts as an error.
            for (int iIndex = 1; iIndex < 1000; ++iIndex)
            {
                szFileName = String.Format("{0}_{1:000}{2}", szPathWithoutExtension, iIndex, szExtension);
                if (!File.Exists(szFileName))
                    break;
            }
            return szFileName;
        }
        #endregion
    }
}
