// Stand-in for the game server: the verification of a store purchase (VerifyPayOrder). There is no
// store to ask here: an order is good when its product is one of the Recharge table's and its
// transaction has not been verified before; the server keeps each verified order of the role.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public class PayRequests : IRequestGroup
    {
        /// <summary>The role's verified orders: the product of each store transaction.</summary>
        public class PayPart
        {
            public Dictionary<string, string> Orders = new Dictionary<string, string>();
        }

        public void Register(Dictionary<NetCode_C, Action<Session, BinaryReader>> requests)
        {
            requests[NetCode_C.VerifyPayOrder] = VerifyPayOrder;
        }

        private static void VerifyPayOrder(Session session, BinaryReader ios)
        {
            ios.ReadByte();
            string productId = NetUtils.ReadUTF(ios);
            string transactionId = NetUtils.ReadUTF(ios);
            PayPart pay = session.Role.Part<PayPart>();
            if (Recharge.RechargeFetcher.GetRechargeByProductIdCopy(productId) == null || pay.Orders.ContainsKey(transactionId))
            {
                session.Send(NetCode_S.VerifyPayOrder, StatusCode.PayOrderInvalid, null);
                return;
            }
            pay.Orders[transactionId] = productId;
            session.Send(NetCode_S.VerifyPayOrder, StatusCode.Ok, w => NetUtils.WriteUTF(w, productId));
        }
    }
}
