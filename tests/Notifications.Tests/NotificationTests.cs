using System;
using System.Threading;
using Galsarel.Notifications;
using Galsarel.Notifications.Interfaces;
using Xunit;

namespace Notifications.Tests
{
    /// <summary>
    /// A pane with no host: the tile bookkeeping of NotificationPaneBase as the task pane and the
    /// dialog window use it.
    /// </summary>
    class TestPane : NotificationPaneBase
    {
        protected override void SetHostVisible(bool visible)
        {
        }
    }

    public class NotificationTests
    {
        [Fact]
        public void QuestionDialog_ConfirmOrCancelDecidesIsCancelled()
        {
            var confirmed = (NotificationTileBase)Dialogs.RemoveStreamDialog("Team");
            int closed = 0;
            confirmed.Closed += (s, e) => closed++;
            confirmed.Button1Command.Execute(null);
            confirmed.Button2Command.Execute(null);
            Assert.False(confirmed.IsCancelled);
            Assert.Equal(1, closed);

            var cancelled = (NotificationTileBase)Dialogs.DeleteItemDialog(true);
            cancelled.Button2Command.Execute(null);
            Assert.True(cancelled.IsCancelled);

            var message = (NotificationTileBase)Dialogs.ErrorMessageDialogWithoutTryAgainLater("Title", "Body");
            Assert.Null(message.Button2Command);
            Assert.Equal("Body", message.Body);
        }

        [Fact]
        public void Pane_FindsTilesBySourceIdAndHidesWhenLastTileCloses()
        {
            var pane = new TestPane { HideWhenEmpty = true };
            int opened = 0, hidden = 0;
            pane.Opened += (s, e) => opened++;
            pane.Closed += (s, e) => hidden++;
            var status = new NotificationTileBase { SourceID = "stream-1" };
            var conflicts = new NotificationTileBase { SourceID = "syncConflict" };
            pane.Add(status);
            pane.AddToTop(conflicts);
            pane.Visible = true;
            pane.Visible = true;

            Assert.Same(conflicts, pane.Tiles[0]);
            Assert.Same(status, pane["stream-1"]);
            Assert.Same(status, pane[status.ID]);
            Assert.False(pane.ContainsSourceID("ERRORstream-1"));

            status.Close(false);
            Assert.False(pane.ContainsSourceID("stream-1"));
            Assert.True(pane.Visible);
            pane.Remove(conflicts);
            Assert.False(pane.Visible);
            Assert.Equal(1, opened);
            Assert.Equal(1, hidden);
            pane.Shutdown();
        }

        /// <summary>
        /// The "preparing" tile of an upload to a location not yet prepared, as UploadManager keeps
        /// it (ShowFor 0) while the prepare runs and lets it run out (ShowFor 0.5) once the prepare
        /// has ended: the pane closes it as cancelled, which ShowUnpreparedLocationNotification
        /// hands its callers as "prepared", and they upload. The user's Cancel closes it as
        /// answered: "still unprepared", nothing is uploaded.
        /// </summary>
        [Fact]
        public void PreparingTile_ThePrepareEndClosesItCancelled_TheUsersCancelDoesNot()
        {
            var pane = new TestPane();
            var preparing = (NotificationTileBase)Dialogs.UnpreparedUploadLocationDialog("Docs");
            var prepared = (NotificationTileBase)Dialogs.UnpreparedUploadLocationDialog("Docs");
            var done = new ManualResetEventSlim();
            pane.Add(preparing);
            pane.Add(prepared);
            prepared.Closed += (s, e) => done.Set();
            preparing.ShowFor = 0;
            prepared.ShowFor = 0.5;

            Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            Assert.True(prepared.IsCancelled);
            Assert.False(pane.ContainsID(prepared.ID));
            Assert.True(pane.ContainsID(preparing.ID));

            preparing.Button1Command.Execute(null);
            Assert.False(preparing.IsCancelled);
            Assert.False(pane.ContainsID(preparing.ID));
            pane.Shutdown();
        }
    }
}
