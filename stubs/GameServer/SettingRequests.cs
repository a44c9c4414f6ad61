// Stand-in for the game server: the settings window's requests — the head icon, the phone binding
// (its SMS code, the bind, the reward) and the rebirth — and the pulls of the mail list and the
// phone reward time. The SMS goes to the phone, which here is this console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;

namespace GameServer
{
    public class SettingRequests : IRequestGroup
    {
        /// <summary>One mail of a role's mailbox.</summary>
        public class Mail
        {
            public int MailId;
            public string Title = string.Empty;
            public string Content = string.Empty;
            public long SendTime;
            public bool IsOpened;
        }

        /// <summary>What the settings requests keep for a role.</summary>
        public class SettingPart
        {
            public List<Mail> Mails = new List<Mail>();
            /// <summary>When the phone binding reward can next be taken; 0 at once.</summary>
            public long NextPhoneRewardTime;
        }

        /// <summary>The SMS code last sent for an account.</summary>
        private class SmsCode
        {
            public int Order;
            public SmsType Type;
            public string Phone;
            public string Code;
        }

        private static readonly ConditionalWeakTable<ServerState, Dictionary<string, SmsCode>> sCodes = new ConditionalWeakTable<ServerState, Dictionary<string, SmsCode>>();

        /// <summary>The code of the last SMS sent for the account, as its phone shows it; null when none.</summary>
        public static string SentCode(ServerState state, string account)
        {
            SmsCode sms;
            return sCodes.GetOrCreateValue(state).TryGetValue(account, out sms) ? sms.Code : null;
        }

        public void Register(Dictionary<NetCode_C, Action<Session, BinaryReader>> requests)
        {
            PullInfoRequests.Kinds[PullInfoType.MailList] = (session, w, param) =>
            {
                List<Mail> mails = session.Role.Part<SettingPart>().Mails;
                w.Write((short)mails.Count);
                foreach (Mail mail in mails)
                {
                    w.Write(mail.MailId);
                    NetUtils.WriteUTF(w, mail.Title);
                    NetUtils.WriteUTF(w, mail.Content);
                    w.Write(mail.SendTime);
                    w.Write(mail.IsOpened);
                }
            };
            PullInfoRequests.Kinds[PullInfoType.NextPhoneRewardTime] = (session, w, param) => w.Write(session.Role.Part<SettingPart>().NextPhoneRewardTime);

            requests[NetCode_C.SetIcon] = (session, ios) =>
            {
                session.Role.HeadIcon = ios.ReadInt32();
                session.Send(NetCode_S.SetIcon, StatusCode.Ok, w => w.Write(session.Role.HeadIcon));
            };
            requests[NetCode_C.GetSmsCode] = (session, ios) =>
            {
                var sms = new SmsCode();
                sms.Type = (SmsType)ios.ReadByte();
                string account = NetUtils.ReadUTF(ios);
                sms.Phone = NetUtils.ReadUTF(ios);
                sms.Code = session.State.Random.Next(100000, 1000000).ToString();
                Dictionary<string, SmsCode> codes = sCodes.GetOrCreateValue(session.State);
                SmsCode last;
                sms.Order = codes.TryGetValue(account, out last) ? last.Order + 1 : 1;
                codes[account] = sms;
                Console.WriteLine("短信 {0}: 验证码 {1}", sms.Phone, sms.Code);
                session.Send(NetCode_S.GetSmsCode, StatusCode.Ok, w => w.Write(sms.Order));
            };
            requests[NetCode_C.AccountBind] = (session, ios) =>
            {
                bool isBind = ios.ReadBoolean();
                string account = NetUtils.ReadUTF(ios);
                int order = ios.ReadInt32();
                string code = NetUtils.ReadUTF(ios);
                string phone = NetUtils.ReadUTF(ios);
                Dictionary<string, SmsCode> codes = sCodes.GetOrCreateValue(session.State);
                SmsCode sms;
                if (!codes.TryGetValue(account, out sms) || sms.Order != order || sms.Code != code || sms.Phone != phone
                    || sms.Type != (isBind ? SmsType.BindPhone : SmsType.UnBindPhone))
                {
                    session.Send(NetCode_S.AccountBind, StatusCode.WrongSmsCode, null);
                    return;
                }
                codes.Remove(account);
                session.Role.IsBindPhone = isBind;
                session.Send(NetCode_S.AccountBind, StatusCode.Ok, null);
            };
            requests[NetCode_C.GetBindPhoneReward] = (session, ios) =>
            {
                Role role = session.Role;
                int diamond = session.State.Settings.BindPhoneDiamond;
                int gold = session.State.Settings.BindPhoneGold;
                role.Diamond += diamond;
                role.Gold += gold;
                role.Part<SettingPart>().NextPhoneRewardTime = ServerState.NextMidnight();
                session.Send(NetCode_S.GetBindPhoneReward, StatusCode.Ok, w =>
                {
                    w.Write(diamond);
                    w.Write(gold);
                    w.Write(role.Part<SettingPart>().NextPhoneRewardTime);
                });
            };
            requests[NetCode_C.HeroRebirth] = (session, ios) =>
            {
                session.Send(NetCode_S.HeroRebirth, StatusCode.Ok, w => w.Write(session.Role.PayDiamond));
            };
            requests[NetCode_C.HeroRebirthVerity] = (session, ios) =>
            {
                Role old = session.Role;
                Role role = session.State.RebirthRole(old, ios.ReadByte());
                if (role == null)
                {
                    session.Send(NetCode_S.HeroRebirthVerity, StatusCode.NoRole, null);
                    return;
                }
                role.RebirthFromUid = old.Uid;
                role.PayDiamond = old.PayDiamond;
                role.Diamond += old.PayDiamond;
                role.VipTime = old.VipTime;
                role.IsBindPhone = old.IsBindPhone;
                session.Send(NetCode_S.HeroRebirthVerity, StatusCode.Ok, null);
            };
        }
    }
}
