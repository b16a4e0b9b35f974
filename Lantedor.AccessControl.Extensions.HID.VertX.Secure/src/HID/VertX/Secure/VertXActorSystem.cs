using Akka.Actor;
using Akka.Configuration;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Secure
{
    /// <summary>The one actor system of the secure driver, with the fork-join dispatcher its alarm processors run on.</summary>
    internal static class VertXActorSystem
    {
        private static readonly ActorSystem s_system = ActorSystem.Create("vertx", ConfigurationFactory.ParseString(@"
            vertx-forkjoin-dispatcher {
                type = ForkJoinDispatcher
                throughput = 100
                dedicated-thread-pool { thread-count = 4 }
            }"));

        public static IActorRef ActorOf(Props props, string name) => s_system.ActorOf(props, name);

        public static void Stop(IActorRef actor) => s_system.Stop(actor);
    }
}
