/*
 * Shows a modal dialog when a file name is already taken and reports what the user chose; it also
 * builds candidate names and extensions. EditName builds a NameConflictPanelVM, which creates its
 * own NameConflictPanel window and binds it to itself. The two button handlers set the window's
 * DialogResult and close it, which ends ShowDialog. EditName then reads CurrentOption, NewFileName
 * and IsActionSaved from the VM and copies them to its out and ref parameters. GetNextFileName and
 * GetFileExtension are plain string helpers with no link to the dialog.
 */
namespace Galsarel.Metadata
{
    using Galsarel.General;
    using Galsarel.General.Resources;
    using Galsarel.Metadata.Interfaces;
    using Galsarel.Metadata.Interfaces.Interfaces;
    using Galsarel.Metadata.UI;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Holds only static members and keeps no state between calls, so each EditName call builds a
    /// fresh VM and window.
    /// </summary>
    public class NameConflictEditor
    {
        /// <summary>
        /// Rename and Overwrite are the two dialog options. Cancel is what EditName reports
        /// whenever the dialog is not closed with OK.
        /// </summary>
        public enum EditAction
        {
            /// <summary>
            /// Overwrite is the zero value, so a new NameConflictPanelVM has it as CurrentOption
            /// until its constructor checks the Rename option.
            /// </summary>
            Overwrite = 0,
            Rename = 1,
            /// <summary>
            /// The dialog VM never sets Cancel; only EditName assigns it, as the starting value and
            /// when the dialog is not closed with OK.
            /// </summary>
            Cancel = 2,

            // Save under the new name: the Rename option.
            SaveWithName = Rename
        };

        /// <summary>
        /// Shows the dialog synchronously on the UI thread through the dispatcher, so it may be
        /// called from another thread. Results go through locals because out and ref parameters
        /// cannot be used inside a lambda.
        /// </summary>
        public static bool? EditName(string existingFileName, out EditAction nameAction, out bool saveAction, ref string newFileName)
        {
            // Stays null until ShowDialog has run inside the dispatched lambda.
            bool? dialogResult = null;
            var localNameAction = EditAction.Cancel;
            // The caller's suggested name is passed to the VM so the dialog opens with it filled
            // in.
            var localNewFileName = newFileName;
            bool localSaveAction = false;
            // Invoke blocks the calling thread until the lambda has finished, so the locals are
            // complete when they are copied out below.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var vm = new NameConflictPanelVM(existingFileName, localNewFileName);
                vm.Host.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                // ShowDialog returns only after a button handler, or the window's own close, ends
                // the dialog.
                dialogResult = vm.Host.ShowDialog();

                // Read whichever button closed the dialog, so it can be true even after Cancel.
                localSaveAction = vm.IsActionSaved;
                // Taken whatever the outcome, so the caller's ref variable gets the edited text
                // even after Cancel.
                localNewFileName = vm.NewFileName;

                // Only OK yields the chosen option; Cancel or closing the window yields Cancel.
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    localNameAction = vm.CurrentOption;
                }
                else
                {
                    localNameAction = EditAction.Cancel;
                }


            }));

            // The out and ref parameters are written only here, after the dialog has closed.
            nameAction = localNameAction;
            newFileName = localNewFileName;
            saveAction = localSaveAction; 

            return dialogResult;
        }

        /// <summary>
        /// Increments a trailing "-number" or appends "-2". E.g. "report-3" gives "report-4",
        /// "report" gives "report-2" and "my-file" gives "my-file-2". The whole string is used, so
        /// "a-1.pdf" gives "a-1.pdf-2".
        /// </summary>
        public static string GetNextFileName(string fileName)
        {
            // Only the last dash is checked, so "a-b-7" gives "a-b-8". A dash with nothing after
            // it fails to parse, so "report-" gives "report--2".
            var dashIdx = fileName.LastIndexOf('-');
            if (dashIdx != -1)
            {
                var lastPart = fileName.Substring(dashIdx + 1);
                var v = -1;
                if (int.TryParse(lastPart, out v))
                {
                    v++;
                    // Everything up to and including the dash is kept, and only the number after
                    // it is replaced.
                    return fileName.Substring(0, dashIdx + 1) + v;
                }
            }

            return fileName + "-2";
        }

        public static string GetFileExtension(string name)
        {
            var idx = name.LastIndexOf('.');
            // No dot, or only a leading one, gives an empty string, as for "notes" and ".config".
            // Otherwise the dot is kept: "a.tar.gz" gives ".gz".
            if (idx <= 0)
            {
                return string.Empty;
            }
            // A trailing dot is returned on its own, so "a." gives ".".
            return name.Substring(idx);
        }

    }

    /// <summary>
    /// Backs the conflict dialog's bindings. It owns the window through Host and closes it from its
    /// two button handlers.
    /// </summary>
    class NameConflictPanelVM : INameEditorWindowVM, INotifyPropertyChanged
    {

          private string _title;
          private string _body;

          private string _existingFileName;
          private string _newFileName;

          private string _option1Label;
          private string _option2Label;

          /// <summary>
          /// The option picked in the dialog; EditName reads it only when the dialog is closed with
          /// OK.
          /// </summary>
          private NameConflictEditor.EditAction _currentOption;
          /// <summary>
          /// Read into EditName's saveAction whatever button closed the dialog.
          /// </summary>
          private bool _isActionSaved;
          private string _actionContent;


          /// <summary>
          /// Creates its own window and binds it to this VM. Rename starts selected; Button1 is
          /// Cancel and Button2 is OK.
          /// </summary>
          public NameConflictPanelVM(string existingFileName, string newFileName)
          {
              // A new window is made for each VM, and its DataContext is set before any property,
              // so every later property change reaches the view.
              this.Host = new NameConflictPanel();
              this.Host.DataContext = this;

              this.Option1Label = Strings.Label_Naming_Conflict_Rename;
              this.Option2Label = Strings.Label_Naming_Conflict_Overwrite;

              this.Button1Label = Strings.Common_Button_Cancel;
              this.Button2Label = Strings.Common_Button_OK;

              Button1Visible = true;
              Button2Visible = true;

              // These handlers are the only code here that sets DialogResult and closes the
              // window.
              this.Button1Command = new CommandHandler(true, null, this.Button1_OnClick);
              this.Button2Command = new CommandHandler(true, null, this.Button2_OnClick);

              // Goes through the Option1Checked setter, which moves CurrentOption from its
              // Overwrite default to Rename.
              Option1Checked = true;
              this.ActionContent = Strings.Label_Naming_Conflict_ApplyToRemaining;

              // Starts false, so EditName reports false unless it is set while the dialog is open.
              IsActionSaved = false;

              // The existing name is placed into the title resource string.
              this.Title = string.Format(Strings.Label_Naming_Conflict_FileExists, existingFileName);
              this.Body = Strings.Label_Naming_Conflict_ChooseOption;

              this.ExistingFileName = existingFileName;
              // Seeds the name that EditName reads back after the dialog closes.
              this.NewFileName = newFileName;

          }

          public event PropertyChangedEventHandler PropertyChanged;

          public NameConflictPanel Host { get; set; }

          /// <summary>
          /// Each setter in this class raises PropertyChanged on every assignment, even when the
          /// value is unchanged.
          /// </summary>
          public string Title
          {
              get { return _title; }
              set
              {
                  _title = value;
                  OnPropertyChanged("Title");
              }
          }

          public string Body
          {
              get { return _body; }
              set
              {
                  _body = value;
                  OnPropertyChanged("Body");
              }
          }

          public string ExistingFileName
          {
              get { return _existingFileName; }
              set
              {
                  _existingFileName = value;
                  OnPropertyChanged("ExistingFileName");
              }
          }

          public string NewFileName
          {
              get { return _newFileName; }
              set
              {
                  _newFileName = value;
                  OnPropertyChanged("NewFileName");
              }
          }

          public string Option1Label
          {
              get { return _option1Label; }
              set
              {
                  _option1Label = value;
                  OnPropertyChanged("Option1Label");
              }
          }

          public string Option2Label
          {
              get { return _option2Label; }
              set
              {
                  _option2Label = value;
                  OnPropertyChanged("Option2Label");
              }
          }

          /// <summary>
          /// Option1Checked and Option2Checked are worked out from this value and have no fields of
          /// their own.
          /// </summary>
          public NameConflictEditor.EditAction CurrentOption
          {
              get { return _currentOption; }
              set
              {
                  _currentOption = value;
                  OnPropertyChanged("CurrentOption");
              }
          }



          private string _button1Label;
          public string Button1Label
          {
              get { return _button1Label; }
              set
              {
                  _button1Label = value;
                  OnPropertyChanged("Button1Label");
              }
          }

          private string _button2Label;
          public string Button2Label
          {
              get { return _button2Label; }
              set
              {
                  _button2Label = value;
                  OnPropertyChanged("Button2Label");
              }
          }

          private ICommand _button1Command;
          public ICommand Button1Command
          {
              get { return _button1Command; }
              set
              {
                  _button1Command = value;
                  OnPropertyChanged("Button1Command");
              }
          }

          private ICommand _button2Command;
          public ICommand Button2Command
          {
              get { return _button2Command; }
              set
              {
                  _button2Command = value;
                  OnPropertyChanged("Button2Command");
              }
          }

          private bool _button1Visible;
          public bool Button1Visible
          {
              get { return _button1Visible; }
              set
              {
                  _button1Visible = value;
                  OnPropertyChanged("Button1Visible");
              }
          }

          private bool _button2Visible;
          public bool Button2Visible
          {
              get { return _button2Visible; }
              set
              {
                  _button2Visible = value;
                  OnPropertyChanged("Button2Visible");
              }
          }


          public bool IsActionSaved
          {
              get { return _isActionSaved; }
              set
              {
                  _isActionSaved = value;
                  OnPropertyChanged("IsActionSaved");
              }
          }

          /// <summary>
          /// Label text for the IsActionSaved choice.
          /// </summary>
          public string ActionContent
          {
              get { return _actionContent; }
              set
              {
                  _actionContent = value;
                  OnPropertyChanged("ActionContent");
              }
          }

          /// <summary>
          /// Both option setters ignore false. CurrentOption changes only when the other option's
          /// radio button is checked.
          /// </summary>
          public bool Option1Checked
          {
              get
              {
                  // True only while Rename is the current option.
                  return this.CurrentOption == NameConflictEditor.EditAction.Rename;
              }
              set
              {
                  if (value)
                  {
                      this.CurrentOption = NameConflictEditor.EditAction.Rename;
                  }
              }
          }

          public bool Option2Checked
          {
              get
              {
                  // True only while Overwrite is the current option.
                  return this.CurrentOption == NameConflictEditor.EditAction.Overwrite;
              }
              set
              {
                  if (value)
                  {
                      this.CurrentOption = NameConflictEditor.EditAction.Overwrite;
                  }
              }
          }

          #region Command Events
          private void Button1_OnClick(object parameter)
          {
              // A false result makes EditName report Cancel.
              this.Host.DialogResult = false;
              this.Host.Close();
          }

          private void Button2_OnClick(object parameter)
          {
              // A true result makes EditName take CurrentOption as the chosen action.
              this.Host.DialogResult = true;
              this.Host.Close();
          }
          #endregion


          /// <summary>
          /// Raises the event only when a handler is attached, so setters that run before the view
          /// binds simply store their value.
          /// </summary>
          protected void OnPropertyChanged(string propName)
          {
              if (PropertyChanged != null)
              {
                  this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
              }
          }


    }
}
