/*
 * Implements IDataManager without any network access. GetUpdates always returns the same three
 * sample updates built by CreateSampleUpdate. GetDownloadUrl always reports one fixed new download
 * address, and LogInstallationStarted always succeeds. Only the session id and the release dates
 * change between calls.
 */
#region

using System;
using System.Collections.Generic;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer;

#endregion

namespace Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates
{
    public class DataManagerFake : IDataManager, IComponent
    {
        public GetUpdatesResult GetUpdates(string productName, string version, string jsonPayload)
        {
            return CreateDummyList();
        }

        /// <summary>
        /// Fixed Guids keep each sample update's Uid the same across calls, while the session id is
        /// new each time. ErrorOccured is left at its default.
        /// </summary>
        private GetUpdatesResult CreateDummyList()
        {
            var l = new Guid("03B78312-CBE3-4B14-9F3C-5FE69B51C515");
            var c = new Guid("6762809d-bfd2-4434-a245-4a9d40b0960d");
            var ce2 = new Guid("106ff880-c746-4b99-a39e-5efa27b14ef4");
            var list = new List<WsSoftwareUpdate>
            {
                CreateSampleUpdate(l, "CereConnect", 4, 2, 0),
                CreateSampleUpdate(c, "inLab", 4, 3, 5),
                CreateSampleUpdate(ce2, "Cerec", 4, 1, 0)
            };
            return new GetUpdatesResult {  SessionId = Guid.NewGuid(), Updates = list};
        }

        /// <summary>
        /// Fills every field from constants except the Uid and the version numbers, with revision
        /// always 0. Name and Product both get the product text. The release date is 30 days before
        /// the moment of the call, so it shifts from run to run.
        /// </summary>
        internal WsSoftwareUpdate CreateSampleUpdate(Guid uid, string product, int major, int minor, int patch)
        {
            return new WsSoftwareUpdate
            {
                Uid = uid,
                Name = product,
                Description = "Das ist der Beschreibungstext (.Description)",
                ChecksumSha1 = "d22d8470690fe81580e8f6c08b41265fd99c40fa",
                DownloadUri = "http://cdn.example/cdn/DummyUpdate.exe",
                FileName = "DummyUpdate.exe",
                FileSize = 8704,
                InfoUrl = "http://www.vendor.example",
                ReleaseDateTime = DateTime.Now.AddDays(-30),
                MajorVersion = major,
                MinorVersion = minor,
                PatchVersion = patch,
                RevisionVersion = 0,
                Product = product,
                Translations = new List<WsTranslation>
                {
                    new WsTranslation
                    {
                        // Two translations of the Description key, one German and one English,
                        // give the sample a text per culture.
                        CultureName = "de-DE",
                        Key = "Description",
                        Text = "deutsche Beschreibung (de-DE)"
                    },
                    new WsTranslation
                    {
                        CultureName = "en-US",
                        Key = "Description",
                        Text = "english Description (en-US)"
                    }
                }
            };
        }

        public GetDownloadUrlResult GetDownloadUrl(Guid updateUid, Guid sessionUid)
        {
            // Both ids are ignored, and the NewUri code with this address is returned for any
            // update.
            return new GetDownloadUrlResult
            {
                DownloadUri = @"http://cdn.example/cdn/DummyUpdate.exe",
                ResultCode = GetDownloadUrlResult.GetDownloadUrlResultCode.NewUri
            };
        }

        public bool LogInstallationStarted(SoftwareUpdate softwareUpdate, Guid sessionId)
        {
            return true;
        }
    }
}
