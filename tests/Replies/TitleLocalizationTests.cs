// The title's localization download (TTitle.Loaded): the first title, before the version check has given the file
// server's address, must not use up the one download the second title makes.
using System;
using System.Threading;
using Fenvelin.Network.Tests;
using UnityEngine;
using Xunit;

namespace Replies.Tests
{
    [Collection("Fenvelin.Network")]
    public class TitleLocalizationTests : IDisposable
    {
        public void Dispose()
        {
            EngineLoop.Reset();
            TGameManager.Release();
        }

        [Fact]
        public void LocalizationDownloadWaitsForTheFileServerAddress()
        {
            EngineLoop.Reset();
            TGameManager.Release();
            GameObject managers = new GameObject("Managers");
            managers.AddComponent<TBOManager>().m_GameName = "T2048";
            TDownloadManager download = managers.AddComponent<TDownloadManager>();

            // As TTitle.Loaded calls it: first with no address yet, then with the file server's (nothing listens there).
            download.LoadLocalizationFiles(string.Empty, TGameManager.Instance.LoadLocalizationDataForRealTime);
            for (DateTime end = DateTime.Now.AddSeconds(1); DateTime.Now < end; Thread.Sleep(2))
            {
                EngineLoop.Step(0.1f);
            }
            Assert.False(download.m_IsLocalizationFileLoadFinish);

            download.LoadLocalizationFiles("127.0.0.1:" + NetTestSetup.NextPort(), TGameManager.Instance.LoadLocalizationDataForRealTime);
            for (DateTime end = DateTime.Now.AddSeconds(10); !download.m_IsLocalizationFileLoadFinish && DateTime.Now < end; Thread.Sleep(2))
            {
                EngineLoop.Step(0.1f);
            }
            Assert.True(download.m_IsLocalizationFileLoadFinish);
        }
    }
}
