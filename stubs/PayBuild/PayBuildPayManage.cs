// Stand-in for the billing service (PayBuild). There is no store here: a payment is answered
// unpaid ("Fail") on the spot, unless a test's own call lets the next one pay.
using System;

namespace PayBuild
{
    public class PayBuildPayManage
    {
        private static PayBuildPayManage instance;
        private bool payNext;

        public static PayBuildPayManage Instance => instance ?? (instance = new PayBuildPayManage());

        /// <summary>Test only: the next payment is answered "Success".</summary>
        public void PayNextForTest() { payNext = true; }

        public void Pay(int productId, Action<string> callback)
        {
            string answer = payNext ? "Success" : "Fail";
            payNext = false;
            UnityEngine.Debug.Log("[billing] Pay " + productId + ": " + answer);
            callback?.Invoke(answer);
        }
    }
}
