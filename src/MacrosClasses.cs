using SelneRo.Client.Config;
using SelneRo.Common;
using UnityEngine;
using SelneRo;
using SelneRo.Net;
using SelneRo.Client.Package;
using UnityEngine.UI;

/// <summary>
/// This class declares no members.
/// </summary>
public class MacrosClasses
{

}
