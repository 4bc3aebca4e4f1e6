/*
 * Pastes tab-separated clipboard text into a DevExpress grid view, starting at the focused cell,
 * with one line per row and one tab-delimited field per visible column. If an in-place text editor
 * is open, the paste goes to that editor instead. Rows past the end are appended with AddNewRow,
 * and fields past the last visible column are dropped. Check-box and look-up columns have their
 * text converted to the editor's value first. While pasting, an InvalidValueException handler is
 * attached to the view, and it is detached in finally.
 */
using System;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Controls;
using ValnoLio.Frameworks.WindowsUI.MessageDialog.DevForms;

namespace ValnoLio.Frameworks.WindowsUI.Commands.DevFormCommands
{
    public class DevGridPasteCommand : DevGridFormCommandBase
    {
        public override void Execute()
        {
            GridView currentView = this.GetGridView();
            if (currentView != null)
            {
                if (currentView.ActiveEditor != null && currentView.ActiveEditor is DevExpress.XtraEditors.TextEdit)
                {
                    (currentView.ActiveEditor as DevExpress.XtraEditors.TextEdit).Paste();
                    return;
                }
                // The start position is the focused row and the focused column's index among the
                // visible columns.
                int rowHandle = currentView.FocusedRowHandle; int colIndex = currentView.FocusedColumn.VisibleIndex;
                GridColumn[] srcColumns = currentView.GetSelectedCells(rowHandle);
                if (currentView.OptionsSelection.MultiSelectMode == GridMultiSelectMode.RowSelect) { colIndex = 0; }//整行选择模式下，粘贴时从第一列开始
                // When every visible column of the focused row is selected, the whole row is the
                // target, so pasting starts at the first column. For example, 5 of 5 visible
                // columns selected gives colIndex 0.
                if (srcColumns.Length > 0 && srcColumns.Length == currentView.VisibleColumns.Count) colIndex = 0;
                srcColumns = null;
                // Without a valid focused row there is no place to start pasting.
                if (rowHandle == GridControl.InvalidRowHandle) { return; }
                try
                {
                    // The handler sets NoAction for values a column rejects.
                    currentView.InvalidValueException += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(currentGrid_InvalidValueException);
                    string srcText = Clipboard.GetText();
                    // Lines are split on CRLF with empty entries removed, so blank lines and a
                    // trailing line break add no rows. For example, "a\tb\r\nc\r\n" gives two
                    // rows.
                    string[] srcRows = srcText.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string srcRow in srcRows)
                    {
                        if (currentView.GetRow(rowHandle) == null)//超出结尾的行
                        {
                            currentView.AddNewRow();
                            // The handle of the appended row is read back from FocusedRowHandle.
                            rowHandle = currentView.FocusedRowHandle;
                        }
                        // Empty fields are kept, so an empty field still uses up a column and
                        // later fields stay aligned.
                        string[] srcColumnsText = srcRow.Split(new string[] { "\t" }, StringSplitOptions.None);
                        // Each clipboard row restarts at the same starting column.
                        int colTempIndex = colIndex;
                        foreach (string srcColumnText in srcColumnsText)
                        {
                            if (colTempIndex < currentView.VisibleColumns.Count)//少于grid列
                            {
                                GridColumn temCol = currentView.VisibleColumns[colTempIndex];
                                if (temCol != null)
                                {
                                    //为bool列，1，0转为true和false
                                    object currentValue = srcColumnText;
                                    try
                                    {
                                        // Text equal to a CheckState name becomes that state and
                                        // is then mapped to the editor's stored value by
                                        // GetValueByState. Other text fails the cast to
                                        // CheckState, the exception is caught below, and the raw
                                        // text is kept.
                                        if (temCol.ColumnEdit is DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit)
                                        {
                                            if (currentValue.ToString() == CheckState.Checked.ToString()) currentValue = CheckState.Checked;
                                            if (currentValue.ToString() == CheckState.Indeterminate.ToString()) currentValue = CheckState.Indeterminate;
                                            if (currentValue.ToString() == CheckState.Unchecked.ToString()) currentValue = CheckState.Unchecked;
                                            currentValue = (temCol.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit).GetValueByState((CheckState)currentValue);
                                        }
                                        // Look-up columns receive the key whose display text
                                        // matches the pasted field.
                                        if (temCol.ColumnEdit is DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit)
                                            currentValue = (temCol.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit).GetKeyValueByDisplayText(srcColumnText);
                                    }
                                    catch (Exception ex) { string theEx = ex.Message; }
                                    // This runs even when conversion failed, in which case the
                                    // unconverted text is written.
                                    currentView.SetRowCellValue(rowHandle, temCol, currentValue);
                                    colTempIndex++;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                        // If the next handle has no row, the next iteration appends one.
                        rowHandle++;//下一行
                    }
                }
                catch (Exception ex)
                {
                    // A failure here, such as clipboard access, ends the paste and shows the
                    // message, and cells already set keep their values.
                    DevMessageDialog.ShowDialog("粘贴失败：" + ex.Message);
                }
                finally
                {
                    // Runs on every path, so the handler never stays attached after the paste.
                    currentView.InvalidValueException -= new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(currentGrid_InvalidValueException);
                }
            }
        }
        /// <summary>
        /// Setting ExceptionMode to NoAction keeps the grid from showing its own error for a
        /// rejected value.
        /// </summary>
        void currentGrid_InvalidValueException(object sender, InvalidValueExceptionEventArgs e)
        {
            e.ExceptionMode = ExceptionMode.NoAction;
        }
    }
}
