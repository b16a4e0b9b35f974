/*
 * Exercises the event service over SOAP 1.2 with WS-Addressing. A subscription is created at
 * EventPath and then pulled through a second channel at the address the creation returned, and
 * pulling from a subscription that was never created must be refused. The two Event lines in
 * DeviceFixture's description are the messages the first pull is expected to deliver, in that
 * order.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using OnvifDevice;
using OnvifServicesLatest.Event;
using Xunit;

namespace OnvifServicesLatest.Tests
{
    public class EventServiceTests : IClassFixture<DeviceFixture>
    {
        readonly DeviceFixture fixture;
        public EventServiceTests(DeviceFixture fixture) { this.fixture = fixture; }

        [Fact]
        public void A_pull_point_subscription_delivers_each_event_once()
        {
            // Event services want WS-Addressing headers; the subscription is reached at the address it is given.
            var binding = DeviceFixture.Binding(MessageVersion.Soap12WSAddressing10);
            var events = new ChannelFactory<EventPortType>(binding, fixture.Address(DeviceStandIn.EventPath));
            var created = events.CreateChannel().CreatePullPointSubscription(
                new CreatePullPointSubscriptionRequest(new CreatePullPointSubscription { InitialTerminationTime = "PT2M" })).CreatePullPointSubscriptionResponse;
            events.Close();
            Assert.StartsWith(fixture.Device.Prefix + DeviceStandIn.SubscriptionPath, created.SubscriptionReference.Address.Value);
            Assert.InRange(created.TerminationTime - created.CurrentTime, TimeSpan.FromSeconds(119), TimeSpan.FromSeconds(121));

            var pull = new ChannelFactory<PullPointSubscription>(binding, new EndpointAddress(created.SubscriptionReference.Address.Value));
            var subscription = pull.CreateChannel();
            // Both pulls use a one-second timeout and have room for ten messages; the second must
            // come back empty, so events already delivered are not queued again.
            var first = subscription.PullMessages(new PullMessagesRequest(new PullMessages { Timeout = "PT1S", MessageLimit = 10 })).PullMessagesResponse;
            var second = subscription.PullMessages(new PullMessagesRequest(new PullMessages { Timeout = "PT1S", MessageLimit = 10 })).PullMessagesResponse;
            pull.Close();
            Assert.Equal(new[] { "tns1:VideoSource/MotionAlarm", "tns1:Device/Trigger/DigitalInput" }, first.NotificationMessage.Select(m => m.Topic.Value));
            // Reads the first message's SimpleItem in the ONVIF schema namespace; its Name and
            // Value come from the State and true fields of the MotionAlarm line.
            var item = first.NotificationMessage[0].Message.Any.GetElementsByTagName("SimpleItem", "http://www.onvif.org/ver10/schema")[0];
            Assert.Equal("State", item.Attributes["Name"].Value);
            Assert.Equal("true", item.Attributes["Value"].Value);
            // An empty pull may come back as null or as an empty array, so both are accepted.
            Assert.True(second.NotificationMessage == null || second.NotificationMessage.Length == 0);
        }

        [Fact]
        public void Pulling_from_an_unknown_subscription_is_a_fault()
        {
            var pull = new ChannelFactory<PullPointSubscription>(DeviceFixture.Binding(MessageVersion.Soap12WSAddressing10),
                fixture.Address(DeviceStandIn.SubscriptionPath + "999"));
            Assert.ThrowsAny<FaultException>(() =>
                pull.CreateChannel().PullMessages(new PullMessagesRequest(new PullMessages { Timeout = "PT1S", MessageLimit = 1 })));
            // Abort ends the factory at once, without the orderly close that Close attempts.
            pull.Abort();
        }
    }
}
