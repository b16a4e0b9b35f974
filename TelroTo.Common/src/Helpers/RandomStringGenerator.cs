using System;
using System.Text;

namespace TelroTo.Common.Helpers
{
    public class RandomStringGenerator
    {
        /// <summary>
        /// Seeded from the clock and shared; Random is not thread safe, so
        /// every use of it takes a lock on it.
        /// </summary>
        private static Random random = new Random((int)DateTime.Now.Ticks);

        public static string RandomString(int size)
        {
            StringBuilder stringBuilder = new StringBuilder();

            for (int i = 0; i < size; i++)
            {
                // Picks one of 26 values from 65 upward, the uppercase letters A to Z; for example
                // 0.5 gives 26 * 0.5 + 65 = 78, which is 'N'.
                char character;
                lock (random)
                {
                    character = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * random.NextDouble() + 65)));
                }
                stringBuilder.Append(character);
            }

            return stringBuilder.ToString();
        }
    }
}
