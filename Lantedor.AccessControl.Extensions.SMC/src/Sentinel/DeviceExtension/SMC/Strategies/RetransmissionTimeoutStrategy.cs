/*
 * Keeps a smoothed round-trip estimate and its variation, and turns them into a timeout equal to
 * the prediction plus four times the variation.
 */
using System;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Strategies
{
    // Based on: https://en.wikipedia.org/wiki/Transmission_Control_Protocol#Retransmission_timeout

    internal class RetransmissionTimeoutStrategy
    {
        private static readonly TimeSpan DefaultInitialRttEstimate = TimeSpan.FromSeconds(10);

        private class State
        {
            public double Prediction;
            public double Variation;
        }

        private State m_state;

        public RetransmissionTimeoutStrategy(TimeSpan initialTimeout)
        {
            m_state = new State { Prediction = initialTimeout.TotalMilliseconds };
        }

        public RetransmissionTimeoutStrategy()
            : this(DefaultInitialRttEstimate)
        {
        }

        public TimeSpan GetRetransmissionTimeoutNetworkContribution(IRequest request)
        {
            var state = m_state;
            int scale = 1;
            var timeout = TimeSpan.FromMilliseconds(state.Prediction*scale) +
                          TimeSpan.FromMilliseconds(4*state.Variation);
            return timeout;
        }

        /// <summary>
        /// Moves the prediction an eighth of the way toward the sample, and sets the variation to
        /// three quarters of the old value plus a quarter of the error. Example: from the default
        /// state (10000 ms, variation 0), a 2000 ms sample gives prediction 9000 ms and variation
        /// 2000 ms, so the next timeout is 17000 ms.
        /// </summary>
        public void ProcessSample(TimeSpan rttSample, long scale)
        {
            var state = m_state;
            var rtt = rttSample.TotalMilliseconds;
            var prediction = state.Prediction;
            var diff = rtt - prediction;
            var newPrediction = prediction + diff/8;
            var newVariation = 3*state.Variation/4 + Math.Abs(diff)/4;
            // Because State is replaced whole, the single reference a reader takes always pairs
            // values from the same sample.
            m_state = new State { Prediction = newPrediction, Variation = newVariation };
        }
    }
}
