/*
 * Builds the JSON request messages the client sends over its socket connection. Each method
 * creates a fresh envelope with an "en" field naming the event and a "data" field holding the
 * payload, then returns it to the caller without sending it. Callers reach these builders through
 * the static Inst, which Awake assigns, so a call made before this component has woken finds Inst
 * unset. Most builders use only their arguments, but some read shared state at call time
 * (GS.Inst._userData, Fun_Manager.Inst.GameID, Sorat_GameInfo.Inst.SelectedRow_DATA_ID), so those
 * objects must already hold valid values. Events prefixed SINGLE_CHANCE_3D_ONE and LUCKY_SORAT
 * form two largely parallel sets that mostly use the same payload keys.
 */
using UnityEngine;

public class SocketEventManager : MonoBehaviour
{
    /// <summary>
    /// Shared handle to the component; Awake overwrites it, so if several instances exist, the last
    /// one to wake is the one callers use.
    /// </summary>
    public static SocketEventManager Inst;
    #region UnityMethod

    void Awake()
    {
        Inst = this;
    }
    #endregion
    /// <summary>
    /// Launch request that pairs the given credentials with device fields read when it is called:
    /// the platform label is fixed to "pc", the id comes from SystemInfo.deviceUniqueIdentifier and
    /// the version from Application.version. The server therefore always sees the version of the
    /// build that is running.
    /// </summary>
    internal JSONObject AppLunchDetails(string userName, string Password)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "AppLunchDetails");
        data.AddField("user_name"   , userName);
        data.AddField("password", Password);
        data.AddField("device_type", "pc");
        data.AddField("deviceid", SystemInfo.deviceUniqueIdentifier);
        data.AddField("version",Application.version);

        _msg.AddField("data", data);
        return _msg;
    }

    /// <summary>
    /// The payload holds only the new value under "New_password"; no user id or old password is
    /// added here.
    /// </summary>
    internal JSONObject ResetPassword(string Password)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "ResetPassword");
        data.AddField("New_password", Password);

        _msg.AddField("data", data);
        return _msg;
    }
     
    /// <summary>
    /// The dates pass through as strings unchanged, so their format is whatever the caller
    /// supplies. The user id is read from GS.Inst._userData when this runs, so the user data has to
    /// be loaded first.
    /// </summary>
    internal JSONObject GAME_HISTORY(string FromDate , string EndDate)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "GAME_HISTORY");
        data.AddField("_id", GS.Inst._userData.Id);
        data.AddField("from", FromDate);
        data.AddField("to", EndDate);

        _msg.AddField("data", data);
        return _msg;
    }
    /// <summary>
    /// Like GAME_HISTORY, this reads the user id at call time, so it needs the same loaded user
    /// data.
    /// </summary>
    internal JSONObject WITHDRAW_DETAILS()
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "WITHDRAW_DETAILS");
        data.AddField("_id", GS.Inst._userData.Id);

        _msg.AddField("data", data);
        return _msg;
    }
    /// <summary>
    /// The amount travels as a string, while TRANSFER and DEDUCT_WALLET send a float, so callers
    /// format it themselves.
    /// </summary>
    internal JSONObject PLACE_WITHDRAW_REQUEST(string amount)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "PLACE_WITHDRAW_REQUEST");
        data.AddField("amount", amount);
        _msg.AddField("data", data);
        return _msg;
    }
    /// <summary>
    /// The request to cancel is named by the caller's wid string alone; no user id is attached.
    /// </summary>
    internal JSONObject CANCEL_WITHDRAW_REQUEST(string wid)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();
        _msg.AddField("en", "CANCEL_WITHDRAW_REQUEST");
        data.AddField("wid", wid);
        _msg.AddField("data", data);
        return _msg;
    }
    internal JSONObject TRANSACTIONS()
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();
        _msg.AddField("en", "TRANSACTIONS");
        // The type is fixed to "All", so this builder cannot ask for a narrower list.
        data.AddField("type", "All");
        _msg.AddField("data", data);
        return _msg;
    }
    /// <summary>
    /// Events without arguments put an empty string under "data" instead of a nested object, so the
    /// receiver sees a string-valued data field here and in the builders that follow this pattern.
    /// </summary>
    internal JSONObject ADD_CHILD()
    {
        JSONObject _msg = new JSONObject();

        _msg.AddField("en", "ADD_CHILD");
        _msg.AddField("data", "");
        return _msg;
    }
    internal JSONObject CHILD_LIST()
    {
        JSONObject _msg = new JSONObject();

        _msg.AddField("en", "CHILD_LIST");
        _msg.AddField("data", "");
        return _msg;
    }
    /// <summary>
    /// TRANSFER and DEDUCT_WALLET build identical payloads, with the receiver name under "reciever"
    /// and a float amount; only the event name tells them apart.
    /// </summary>
    internal JSONObject TRANSFER(string username, float amount)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "TRANSFER");
        data.AddField("reciever", username);
        data.AddField("amount", amount);
        _msg.AddField("data", data);
        return _msg;
    }
    internal JSONObject DEDUCT_WALLET(string username, float amount)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "DEDUCT_WALLET");
        data.AddField("reciever", username);
        data.AddField("amount", amount);
        _msg.AddField("data", data);
        return _msg;
    }
    /// <summary>
    /// The bet is one int value plus a single string holding every placed card name; how the names
    /// are joined is left to the caller.
    /// </summary>
    internal JSONObject FUN_PLACE_BET(int betValue , string PlacedAllCardName)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "SINGLE_CHANCE_3D_ONE_PLACE_BET");
        data.AddField("bet_value", betValue);
        data.AddField("card", PlacedAllCardName);
        _msg.AddField("data", data);
        return _msg;
    }
    internal JSONObject FUN_REPEAT_BET()
    {
        JSONObject _msg = new JSONObject();

        _msg.AddField("en", "SINGLE_CHANCE_3D_ONE_REPEAT_BET");
        _msg.AddField("data", "");
        return _msg;
    }
    /// <summary>
    /// FUN_CLAIM and FUN_CLAIM_ONE produce identical messages, so either can be called for a
    /// single-ticket claim.
    /// </summary>
    internal JSONObject FUN_CLAIM(string ticketID)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "SINGLE_CHANCE_3D_ONE_CLAIM");
        data.AddField("ticketID", ticketID);
        _msg.AddField("data", data);
        return _msg;
    }
    internal JSONObject FUN_GAME_INFO()
    {
        JSONObject _msg = new JSONObject();

        _msg.AddField("en", "SINGLE_CHANCE_3D_ONE_GAME_INFO");
        _msg.AddField("data", "");
        return _msg;
    }
    internal JSONObject FUN_CLOSE_GAME()
    {
        JSONObject _msg = new JSONObject();

        _msg.AddField("en", "SINGLE_CHANCE_3D_ONE_CLOSE_GAME");
        _msg.AddField("data", "");
        return _msg;
    }
    /// <summary>
    /// The two-date form sends from_date and to_date; the overload below sends a different key set
    /// for the same event.
    /// </summary>
    internal JSONObject FUN_GAME_HISTORY(string fromDate, string ToDate)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "SINGLE_CHANCE_3D_ONE_GAME_HISTORY");
        data.AddField("from_date", fromDate);
        data.AddField("to_date", ToDate);
        _msg.AddField("data", data);
        return _msg;
    }
    internal JSONObject FUN_REPORT(string fromDate, string ToDate)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "SINGLE_CHANCE_3D_ONE_REPORT");
        data.AddField("from_date", fromDate);
        data.AddField("to_date", ToDate);
        _msg.AddField("data", data);
        return _msg;
    }
    /// <summary>
    /// Same event name as the overload above, but the keys are is_filter, start_date and end_date,
    /// so the overload chosen decides which key set the server receives. For example, (true, "a",
    /// "b") yields data {is_filter:true, start_date:"a", end_date:"b"}.
    /// </summary>
    internal JSONObject FUN_GAME_HISTORY(bool filter, string startDate, string endDate)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "SINGLE_CHANCE_3D_ONE_GAME_HISTORY");
        data.AddField("is_filter", filter);
        data.AddField("start_date", startDate);
        data.AddField("end_date", endDate);
        _msg.AddField("data", data);
        return _msg;
    }
    /// <summary>
    /// The player is identified by GS.Inst._userData.Name rather than by the id used in
    /// GAME_HISTORY and WITHDRAW_DETAILS.
    /// </summary>
    internal JSONObject FUN_GAME_TURNOVER()
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "SINGLE_CHANCE_3D_ONE_GAME_TURNOVER");
        data.AddField("user_name", GS.Inst._userData.Name);
        _msg.AddField("data", data);
        return _msg;
    }
    /// <summary>
    /// Mirrors the filtered GAME_HISTORY overload: the same three keys under the REPORT event.
    /// </summary>
    internal JSONObject FUN_REPORT(bool filter, string startDate, string endDate)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "SINGLE_CHANCE_3D_ONE_REPORT");
        data.AddField("is_filter", filter);
        data.AddField("start_date", startDate);
        data.AddField("end_date", endDate);
        _msg.AddField("data", data);
        return _msg;
    }

    /// <summary>
    /// Although named like the other FUN_ builders, this emits the WALLET_LOGS event with the same
    /// filtered date keys.
    /// </summary>
    internal JSONObject FUN_BALANCE_LOGS(bool filter, string startDate, string endDate)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "WALLET_LOGS");
        data.AddField("is_filter", filter);
        data.AddField("start_date", startDate);
        data.AddField("end_date", endDate);
        _msg.AddField("data", data);
        return _msg;
    }
    internal JSONObject FUN_CLAIM_ONE(string ticketID)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "SINGLE_CHANCE_3D_ONE_CLAIM");
        data.AddField("ticketID", ticketID);
        _msg.AddField("data", data);
        return _msg;
    }
    /// <summary>
    /// Claims all tickets at once with no payload, unlike FUN_CLAIM_ONE, which names a single
    /// ticket.
    /// </summary>
    internal JSONObject FUN_ALL_CLAIM()
    {
        JSONObject _msg = new JSONObject();

        _msg.AddField("en", "SINGLE_CHANCE_3D_ONE_ALL_CLAIM");
        _msg.AddField("data", "");
        return _msg;
    }

    /// <summary>
    /// Both cancel builders send the same event name. This one keys the cancel by the caller's
    /// ticket_id; the next one sends g_id instead.
    /// </summary>
    internal JSONObject FUN_CANCEL_BET(string ticketID)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "SINGLE_CHANCE_3D_ONE_CANCEL_BET");
        data.AddField("ticket_id", ticketID);
        _msg.AddField("data", data);
        return _msg;
    }
    /// <summary>
    /// The game id comes from Fun_Manager.Inst.GameID at call time, so it reflects whichever game
    /// that manager currently holds.
    /// </summary>
    internal JSONObject FUN_CANCEL_BET_BUTTON()
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "SINGLE_CHANCE_3D_ONE_CANCEL_BET");
        data.AddField("g_id", Fun_Manager.Inst.GameID);
        _msg.AddField("data", data);
        return _msg;
    }
    /// <summary>
    /// The flag is stored as a JSON boolean under auto_claim.
    /// </summary>
    internal JSONObject FUN_AUTO_ON_OFF(bool ac)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "SINGLE_CHANCE_3D_ONE_AUTO_ON_OFF");
        data.AddField("auto_claim", ac);
        _msg.AddField("data", data);
        return _msg;
    }







    /// <summary>
    /// Same payload shape as FUN_PLACE_BET, sent under the LUCKY_SORAT event.
    /// </summary>
    internal JSONObject LUCKY_SORAT_PLACE_BET(int betValue, string PlacedAllCardName)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "LUCKY_SORAT_PLACE_BET");
        data.AddField("bet_value", betValue);
        data.AddField("card", PlacedAllCardName);

        _msg.AddField("data", data);
        return _msg;
    }
    internal JSONObject LUCKY_SORAT_REPEAT_BET()
    {
        JSONObject _msg = new JSONObject();

        _msg.AddField("en", "LUCKY_SORAT_REPEAT_BET");
        _msg.AddField("data", "");
        return _msg;
    }
    /// <summary>
    /// A single-ticket claim keyed by ticketID; LUCKY_SORAT_CLAIM below sends the same event name
    /// with a g_id key instead.
    /// </summary>
    internal JSONObject LUCKY_SORAT_CLAIM_TICKET(string ticketID)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "LUCKY_SORAT_CLAIM");
        data.AddField("ticketID", ticketID);
        _msg.AddField("data", data);
        return _msg;
    }
    internal JSONObject LUCKY_SORAT_GAME_INFO(bool gametype)
    {
        JSONObject _msg = new JSONObject();

        _msg.AddField("en", "LUCKY_SORAT_GAME_INFO");
        _msg.AddField("data", "");
        return _msg;
    }
    internal JSONObject LUCKY_SORAT_CLOSE_GAME()
    {
        JSONObject _msg = new JSONObject();

        _msg.AddField("en", "LUCKY_SORAT_CLOSE_GAME");
        _msg.AddField("data", "");
        return _msg;
    }
    internal JSONObject LUCKY_SORAT_GAME_HISTORY(string fromDate, string ToDate)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "LUCKY_SORAT_GAME_HISTORY");
        data.AddField("from_date", fromDate);
        data.AddField("to_date", ToDate);
        _msg.AddField("data", data);
        return _msg;
    }
    internal JSONObject LUCKY_SORAT_REPORT(string fromDate, string ToDate)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "LUCKY_SORAT_REPORT");
        data.AddField("from_date", fromDate);
        data.AddField("to_date", ToDate);
        _msg.AddField("data", data);
        return _msg;
    }
    /// <summary>
    /// The filtered overload: like the FUN_ version, it swaps from_date and to_date for is_filter,
    /// start_date and end_date.
    /// </summary>
    internal JSONObject LUCKY_SORAT_GAME_HISTORY(bool filter, string startDate, string endDate)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "LUCKY_SORAT_GAME_HISTORY");
        data.AddField("is_filter", filter);
        data.AddField("start_date", startDate);
        data.AddField("end_date", endDate);
        _msg.AddField("data", data);
        return _msg;
    }
    internal JSONObject LUCKY_SORAT_REPORT(bool filter, string startDate, string endDate)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "LUCKY_SORAT_REPORT");
        data.AddField("is_filter", filter);
        data.AddField("start_date", startDate);
        data.AddField("end_date", endDate);
        _msg.AddField("data", data);
        return _msg;
    }
    /// <summary>
    /// Sends LUCKY_SORAT_CLAIM with g_id set to an empty string instead of a ticketID, so the
    /// receiver gets the other key set for this event.
    /// </summary>
    internal JSONObject LUCKY_SORAT_CLAIM()
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "LUCKY_SORAT_CLAIM");
        data.AddField("g_id", "");

        _msg.AddField("data", data);
        return _msg;
    }
    internal JSONObject LUCKY_SORAT_ALL_CLAIM()
    {
        JSONObject _msg = new JSONObject();

        _msg.AddField("en", "LUCKY_SORAT_ALL_CLAIM");
        _msg.AddField("data", "");
        return _msg;
    }

    /// <summary>
    /// g_id is whatever row Sorat_GameInfo has selected when this is called, so the selection must
    /// be made before the cancel is built.
    /// </summary>
    internal JSONObject LUCKY_SORAT_CANCEL_BET()
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "LUCKY_SORAT_CANCEL_BET");
        data.AddField("g_id", Sorat_GameInfo.Inst.SelectedRow_DATA_ID);
        _msg.AddField("data", data);
        return _msg;
    }

    /// <summary>
    /// Same shape as FUN_AUTO_ON_OFF, carrying the flag as a boolean under auto_claim.
    /// </summary>
    internal JSONObject LUCKY_SORAT_AUTO_ON_OFF(bool ac)
    {
        JSONObject _msg = new JSONObject();
        JSONObject data = new JSONObject();

        _msg.AddField("en", "LUCKY_SORAT_AUTO_ON_OFF");
        data.AddField("auto_claim", ac);
        _msg.AddField("data", data);
        return _msg;
    }

}
