/*
 * Builds a SocketManager and an EmitPlayerWeaponChange by hand on a bare GameObject after
 * EngineHost.Reset, and checks that a reply with an unknown code makes Result return false and
 * publish PlayerWeaponChangeError carrying WrongResponseCode. The assembly attribute makes every
 * test in this assembly run one at a time.
 */
using System.Linq;
using ManagerActorFramework;
using TelneMex.BattleMedal;
using TelneMex.BattleMedal.SocketIO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BattleMedal.Tests
{
    /// <summary>
    /// The event framework as the socket classes use it: Push, OnPull, Publish and ToEnum.
    /// </summary>
    public class FrameworkTests
    {
        public FrameworkTests()
        {
            EngineHost.Reset();
        }

        [Fact]
        public void Result_WithUnknownCode_PublishesErrorWithWrongResponseCode()
        {
            var socketObj = new GameObject("Socket");
            socketObj.AddComponent<SocketManager>();
            var emit = socketObj.AddComponent<EmitPlayerWeaponChange>();
            object[] published = null;
            Singleton<SocketManager>.Instance.Subscribe(ManagerEvents.PlayerWeaponChangeError, args => published = args);

            Assert.False(emit.Result("{\"code\":999,\"data\":true}"));
            Assert.Equal(ResponseCode.WrongResponseCode, published[0]);
        }
    }
}
