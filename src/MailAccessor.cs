/*
 * Holds the client's mail state: a new-mail flag, an initialised flag, a count, the mail list and
 * the ids of new mails. The copy constructor shares MailList with origin.
 */
using System.Collections.Generic;
using UnityEngine;

public class MailAccessor : DescObject
{
    public bool IsHaveNewMail;

    public bool Inited = false;

    public int MailAmount = 0;

    public List<Mail> MailList = new List<Mail>();
    public List<int> NewMailList = new List<int>();
    public MailAccessor()
    {

    }

    /// <summary>
    /// NewMailList is not carried over, so the copy keeps its own empty list.
    /// </summary>
    public MailAccessor(MailAccessor origin)
    {
        IsHaveNewMail = origin.IsHaveNewMail;
        Inited = origin.Inited;
        MailAmount = origin.MailAmount;
        MailList = origin.MailList;
    }
}
