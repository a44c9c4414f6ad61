using System.Collections.Generic;

/// <summary>
/// Recharges: all, by index, by name or by product id, plus GetMonthRechargeByCopy.
/// </summary>
public interface IRechargeFetcher
{
    Recharge GetMonthRechargeByCopy();
    List<Recharge> GetRechargesByCopy();
    Recharge GetRechargeByCopy(int idx);
    Recharge GetRechargeByName(string name);
    Recharge GetRechargeByProductIdCopy(string productId);
}
