/*
 * A model for one row of the file list. It holds a path with its status, check state, lip-file
 * result, size, time and log text, plus display strings and colors derived from those fields for
 * the list view. ResultGroup names the groups a row can fall into. ResultStatusExt maps a status
 * to its display text using the enum's numeric value. The group, status text and colors are
 * recomputed on each read, so they follow Status, Checked and HasLip without extra bookkeeping.
 */
using AlbeTix.FormEx;
using AlbeTix.Tes;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace YakitoriAudioConverter {
    public class ResultGroup {
        public const string Queued = "Queued";
        public const string Dequeued = "Dequeued";
        public const string Skipped = "Skipped";
        public const string Error = "Error";
        public const string Done = "Done";

        /// <summary>
        /// The group names in order; the Group property below always returns one of these.
        /// </summary>
        public static string[] Groups = { Queued, Dequeued, Skipped, Error, Done };
    }

    internal static class ResultStatusExt {
        /// <summary>
        /// Uses the enum value as an index into the status text table; an out-of-range value, e.g.
        /// 7 with a five-entry table, gives an empty string.
        /// </summary>
        public static string DisplayName(this ResultStatus status) {
            int index = (int)status;
            if (0 <= index && index < AppFormat.StatusTextList.Length) {
                return AppFormat.StatusTextList[index];
            } else {
                return "";
            }
        }
    }

    public class ResultItem {
        public string DisplayName {
            get { return FilePath.ToString(); }
        }
        /// <summary>
        /// Checked takes priority, so a checked row is Queued whatever its status. An unchecked row
        /// goes by status: Skipped, Error and Done map to their own groups, and None or any other
        /// status lands in Dequeued.
        /// </summary>
        public string Group {
            get {
                if (Checked) {
                    return ResultGroup.Queued;
                } else if (Status == ResultStatus.None) {
                    return ResultGroup.Dequeued;
                }

                if (Status == ResultStatus.Skipped) {
                    return ResultGroup.Skipped;
                }

                if (Status == ResultStatus.Error) {
                    return ResultGroup.Error;
                } else if (Status == ResultStatus.Done) {
                    return ResultGroup.Done;
                } else {
                    return ResultGroup.Dequeued;
                }
            }
        }
        public string DisplayStatus {
            get { return Status.DisplayName(); }
        }

        // .lipがあるかどうか、あれば内容が入っているか調べられます
        public string DisplayHasLip {
            // Until HasLip has been assigned once, this returns Unchecked. After that it returns
            // Contains for a fuz item with a lip, Exists for any other item with one, and None
            // when there is no lip.
            get {
                if (IsLipChecked) {
                    if (IsFuz && HasLip) {
                        return AppFormat.HasLipText.Contains;
                    } else if (HasLip) {
                        return AppFormat.HasLipText.Exists;
                    } else {
                        return AppFormat.HasLipText.None;
                    }
                } else {
                    return AppFormat.HasLipText.Unchecked;
                }
            }
        }

        // .lipがあるかどうか、あれば内容が入っているか調べられます
        public string TipHasLip {
            // Uses the same decision as DisplayHasLip but returns tooltip text.
            get {
                if (IsLipChecked) {
                    if (IsFuz && HasLip) {
                        return AppFormat.HasLipToolTip.Contains;
                    } else if (HasLip) {
                        return AppFormat.HasLipToolTip.Exists;
                    } else {
                        return AppFormat.HasLipToolTip.None;
                    }
                } else {
                    return AppFormat.HasLipToolTip.Unchecked;
                }
            }
        }

        public string DisplayFileType {
            get {
                // Returns the extension with its dot, e.g. ".wav"; for an archive entry, the built
                // full path still ends in the entry's own extension.
                return System.IO.Path.GetExtension(FilePath.FullPath);
            }
        }
        public string DisplayFileTime {
            // Uses the current culture's default format; a time that was never set shows as
            // DateTime.MinValue.
            get { return FileTime.ToString(); }
        }
        public string DisplayFileSize {
            // Uses group separators and no decimals; e.g. 1234567 shows as 1,234,567, with the
            // separator taken from the culture.
            get { return FileSize.ToString("#,0"); }
        }

        public Color FileNameColor {
            get {
                // Any item with a base path, whether it is a folder or an archive, gets the BSA
                // row color.
                if (FilePath.HasBasePath) {
                    return AppFormat.MainList_BsaRowsTextColor;
                } else {
                    return AppFormat.MainList_RowsTextColor;
                }
            }
        }
        public Color StatusColor {
            get {
                int index = (int)Status;
                if (0 <= index && index < AppFormat.StatusColorList.Length) {
                    return AppFormat.StatusColorList[index];
                } else {
                    return AppFormat.MainList_RowsTextColor;
                }
            }
        }
        public Color HasLipColor {
            get {
                // HasLip defaults to false, so a row whose lip was never checked also gets the
                // no-lip color.
                if (!HasLip) {
                    return AppFormat.MainList_NoLipRowsTextColor;
                }
                return AppFormat.MainList_RowsTextColor;
            }
        }

        public ResultStatus Status { get; set; }
        public bool Checked { get; set; }
        public System.Windows.Forms.ListViewItem ViewItem { get; set; }
        public BsarablePath FilePath { get; set; }
        public long FileSize { get; set; }
        public DateTime FileTime { get; set; }

        public bool IsFuz { get; set; }

        private bool _HasLip;
        private bool IsLipChecked { get; set; }

        /// <summary>
        /// The setter also sets IsLipChecked, so assigning false still records that the check ran.
        /// </summary>
        public bool HasLip {
            get {
                return _HasLip;
            }
            set {
                IsLipChecked = true;
                _HasLip = value;
            }
        }

        public string LogMsg { get; set; }
        /// <summary>
        /// The set is case-insensitive, so paths that differ only by case are stored once.
        /// </summary>
        public HashSet<string> OutputFiles { get; set; }

        public ResultItem() {
            LogMsg = "";
            FileTime = DateTime.MinValue;
            OutputFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }

        public void SetLogDone(List<string> files) {
            // Starts with the Done text and adds one file per line; e.g. two files give three
            // lines joined by CRLF.
            var msg = AppFormat.StatusToolTip.Done;

            foreach (string filepath in files) {
                msg += "\r\n" + filepath;
            }

            LogMsg = msg;
        }

        public void SetLogSkipped(string msg) {
            LogMsg = msg;
        }
        public void SetLogError(string msg) {
            LogMsg = msg;
        }
        public void SetLogExp(Exception exp, string addMsg = "") {
            // Puts the exception type name, the message and any extra text each on its own line.
            string msg = exp.GetType().Name + "\r\n" + exp.Message;
            if (!string.IsNullOrEmpty(addMsg)) {
                msg += "\r\n" + addMsg;
            }
            // Stack trace is added only when the debug option is on.
            if (AppOptions.debugStackTrace) {
                msg += "\r\n" + exp.StackTrace;
            }
            LogMsg = msg;
        }

        /// <summary>
        /// Clears the status, log and outputs, but leaves Checked, the path, size, time and lip
        /// fields as they are.
        /// </summary>
        public void ResetResult() {
            Status = ResultStatus.None;
            LogMsg = "";
            OutputFiles.Clear();
        }
    }
}
