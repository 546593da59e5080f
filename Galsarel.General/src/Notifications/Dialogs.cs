using Galsarel.General.Commands;
using Galsarel.General.Resources;
using Galsarel.Notifications.Interfaces;
using Galsarel.Notifications.Interfaces.Enums;

namespace Galsarel.Notifications
{
    /// <summary>
    /// The dialog tiles the parts show through NotificationManager.ShowPaneWithTile. Each stays
    /// until a button closes it: the first button confirms, the second (where there is one)
    /// cancels, so IsCancelled tells the caller what the user chose. A tile whose ShowFor runs
    /// out closes as cancelled.
    /// </summary>
    public static class Dialogs
    {
        public static INotificationTile ErrorMessageDialog(string title, string message)
        {
            return Message(title, message + " " + AppStrings.Format("Message_TryAgainLater"));
        }

        public static INotificationTile ErrorMessageDialogWithoutTryAgainLater(string title, string message)
        {
            return Message(title, message);
        }

        /// <summary>
        /// The error with a second line that tells what to do about it.
        /// </summary>
        public static INotificationTile ErrorMessageDialogActionDetail(string title, string message, string actionDetail)
        {
            return Message(title, message + "\n" + actionDetail);
        }

        public static INotificationTile FeatureUnavailableDialog()
        {
            return Message(AppStrings.Format("Title_FeatureUnavailable"), AppStrings.Format("Message_FeatureUnavailable"));
        }

        public static INotificationTile UploadExceedingMaxItemsDialog(int itemCount, int maxCount)
        {
            return Message(Strings.Title_GenericError, AppStrings.Format("Message_UploadExceedingMaxItems", itemCount, maxCount));
        }

        public static INotificationTile UnsupportedUploadLocationDialog(string locationName)
        {
            return Message(Strings.Invalid_Location, string.Format(Strings.Upload_Not_Supported, locationName));
        }

        /// <summary>
        /// Shown while a location is made ready for upload. Once the prepare has ended the caller
        /// sets ShowFor, and the pane closes the tile as cancelled when it runs out: the upload
        /// goes on. Cancel closes it as answered (not cancelled): the upload is given up.
        /// </summary>
        public static INotificationTile UnpreparedUploadLocationDialog(string locationName)
        {
            var tile = Message(AppStrings.Format("Title_PreparingUploadLocation"), AppStrings.Format("Message_PreparingUploadLocation", locationName));
            tile.Button1Label = Strings.Common_Button_Cancel;
            return tile;
        }

        public static INotificationTile DeleteItemDialog(bool multipleItems)
        {
            return Question(AppStrings.Format("Title_DeleteItem"), AppStrings.Format(multipleItems ? "Message_DeleteItems" : "Message_DeleteItem"), Strings.Common_Button_OK);
        }

        public static INotificationTile RemoveStreamDialog(string streamName)
        {
            return Question(Strings.Button_RemoveStream, AppStrings.Format("Message_RemoveStream", streamName), Strings.Button_RemoveStream);
        }

        public static INotificationTile MigratePreviousVersionDialog()
        {
            return Question(AppStrings.Format("Title_MigratePreviousVersion"), AppStrings.Format("Message_MigratePreviousVersion"), Strings.Common_Button_OK);
        }

        static NotificationTileBase Message(string title, string body)
        {
            var tile = new NotificationTileBase { Title = title, Body = body, Urgency = NoteUrgency.Alert, Button1Label = Strings.Common_Button_OK };
            tile.Button1Command = new SimpleCommand(arg => tile.Close(false));
            return tile;
        }

        static NotificationTileBase Question(string title, string body, string confirmLabel)
        {
            var tile = Message(title, body);
            tile.Urgency = NoteUrgency.Warning;
            tile.Button1Label = confirmLabel;
            tile.Button2Label = Strings.Common_Button_Cancel;
            tile.Button2Command = new SimpleCommand(arg => tile.Close(true));
            return tile;
        }
    }
}
