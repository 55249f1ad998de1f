/*
 * Sets each download status on a fresh list item and checks the five flags the item derives from
 * it, one theory row per status. Each row gives the downloadable, installable, cancellable, error
 * and deletable flags in that order. Every status must also raise a change event for
 * IsDownlodable.
 */
using System;
using System.Collections.Generic;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient.Messages;
using Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates;
using Xunit;

namespace Evvovik.Tests.ConnectCenter
{
    public class SoftwareUpdateListItemTests
    {
        // The status names that 033 sets, read through the names that 037's list item tests.
        [Theory]
        [InlineData(DownloadStatus.NotStarted, true, false, false, false, true)]
        [InlineData(DownloadStatus.InProgress, false, false, true, false, false)]
        [InlineData(DownloadStatus.Complete, false, true, false, false, true)]
        [InlineData(DownloadStatus.Error, false, false, false, true, true)]
        [InlineData(DownloadStatus.InstallationStarted, false, false, false, false, false)]
        public void StatusFlagsFollowTheDownloadManagersStatus(DownloadStatus status, bool downloadable, bool installable, bool cancellable, bool error, bool deletable)
        {
            var item = new SoftwareUpdateListItem(new SoftwareUpdate(), new SoftwareProductClient(), Guid.NewGuid());
            var raised = new List<string>();
            // Collects the name of every property change that the status assignment raises.
            item.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

            item.DownloadStatus = status;

            Assert.Equal(downloadable, item.IsDownlodable);
            Assert.Equal(installable, item.IsInstallable);
            Assert.Equal(cancellable, item.IsCancellable);
            Assert.Equal(error, item.IsError);
            Assert.Equal(deletable, item.IsDeletable);
            Assert.Contains("IsDownlodable", raised);
        }
    }
}
