// Stand-in for the in-app store: no store is reached, and every purchase answers "not paid".
// Only a test's own call to AnswerPaid may make it pay.
using System;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        static bool paid;

        /// <summary>For tests only: the store's answer to the next purchases.</summary>
        public static void AnswerPaid(bool value) => paid = value;

        public static bool Buy(string productId)
        {
            Console.Error.WriteLine("[store] buy " + productId + ": " + (paid ? "paid" : "not paid"));
            return paid;
        }
    }
}
