/*
 * Runs the shop's server-backed actions as coroutine state machines nested in ShopGUI: equipping
 * an item, changing an inventory value, renewing a rental, and holding state for trading an item
 * back. Each outer generator stores its arguments and gives them to a new enumerator. That
 * enumerator's MoveNext steps through numbered states and yields each WWW request or wait as its
 * current item. Every server call first fetches a key from keyGen using a hashed username, then
 * hashes the key reply into the serverkey parameter of the storeInterface request. Results update
 * the static AuthGameObject.inventory and rentarr arrays, while isbuying and showStatus/hideStatus
 * messages to the owning ShopGUI mark the start and end of each operation.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

public partial class ShopGUI : MonoBehaviour
{
    internal sealed partial class EquipCoroutine : Boo.Lang.GenericGenerator<object>
    {
        /// <summary>
        /// Enumerator for the equip coroutine. It carries the five equipment ids and the ShopGUI
        /// between yields, and MoveNext moves through states 0, 2, 3 and 4 before it finishes.
        /// </summary>
        [Serializable]
        internal sealed class EquipEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator
        {
            /// <summary>
            /// Key fetched in state 0. State 2 reads its text to build the serverkey hash, so it
            /// has to complete before the equip request is built.
            /// </summary>
            internal WWW keyRequest;
            internal string equipData;
            internal WWW equipRequest;
            /// <summary>
            /// The five ids are always joined in the order idone to idfive, both in the request
            /// payload and in the rebuilt inventory[2] string. Reordering them changes both
            /// formats.
            /// </summary>
            internal string idone;
            internal string idtwo;
            internal string idthree;
            internal string idfour;
            internal string idfive;
            /// <summary>
            /// Owning ShopGUI, used for its request URLs, the isbuying flag, gold helpers and
            /// status messages.
            /// </summary>
            internal ShopGUI self_;

            public EquipEnumerator(string p, string s, string a, string i, string v, ShopGUI self_)
            {
                this.idone = p;
                this.idtwo = s;
                this.idthree = a;
                this.idfour = i;
                this.idfive = v;
                this.self_ = self_;
            }

            public override bool MoveNext()
            {
                // _state chooses where execution resumes. Each Yield(n, value) stores n as the
                // next state and hands value out as the current item. Any state without a case,
                // including 1 set on completion, falls through and returns false.
                switch (this._state)
                {
                    case 0:
                        // An achievement message goes to /AuthGameObject only when idthree and
                        // idfour equal these exact strings. The equip request goes ahead in either
                        // case.
                        if ((this.idthree == "false-37") && (this.idfour == "36"))
                        {
                            GameObject.Find("/AuthGameObject").SendMessage("gotAch", "Need For Speed");
                        }
                        // isbuying stays true from here until state 3 ends, on success and on
                        // failure alike.
                        this.self_.isbuying = true;
                        this.self_.gameObject.SendMessage("showStatus", "Equipping Item...");
                        // Key request URL: keyGen, then username=, then the MD5 of the username
                        // joined with DontDestroyOnLoad.hitcollider. The reply text is the input
                        // for the serverkey in the next state.
                        this.keyRequest = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.self_.keyGen, "username="), Md5Sum.md5(RuntimeServices.op_Addition(AuthGameObject.username, global::DontDestroyOnLoad.hitcollider))));
                        return this.Yield(2, this.keyRequest);

                    case 2:
                        // Payload puts '#' before each value and inserts LoginWindow.curday
                        // between idfour and idfive, then URL-escapes the result. For example, ids
                        // 3, 7, x, 1 and 0 with curday 12 give #3#7#x#1#12#0 before escaping.
                        this.equipData = WWW.EscapeURL(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("#", this.idone), "#"), this.idtwo), "#"), this.idthree), "#"), this.idfour), "#"), LoginWindow.curday), "#"), this.idfive));
                        // serverkey is the MD5 of the key reply text plus the same hitcollider
                        // suffix, so it depends on the state 0 key request having completed.
                        this.equipRequest = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.self_.storeInterface, "username="), AuthGameObject.username), "&request=changeequip"), "&serverkey="), Md5Sum.md5(RuntimeServices.op_Addition(this.keyRequest.text, global::DontDestroyOnLoad.hitcollider))), "&changeto="), this.equipData));
                        return this.Yield(3, this.equipRequest);

                    case 3:
                        // Success needs both an empty WWW error and a reply text that contains
                        // updated. Any other outcome shows Request Failed! and leaves the
                        // inventory unchanged.
                        if (string.IsNullOrEmpty(this.equipRequest.error))
                        {
                            if (this.equipRequest.text.Contains("updated"))
                            {
                                // inventory[2] is rebuilt as
                                // gold#idone#idtwo#idthree#idfour#curday#idfive, which is seven
                                // '#'-separated fields. The upgrade and renew paths later read
                                // fields 1 to 4 and 6 from it by index, so the field count and
                                // positions must stay the same.
                                AuthGameObject.inventory[2] = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.self_.returnGold(), "#"), this.idone), "#"), this.idtwo), "#"), this.idthree), "#"), this.idfour), "#"), LoginWindow.curday), "#"), this.idfive);
                                // Assigns the same seven-field string again, but takes the gold
                                // field from returnGoldEncrypted, so this form is the one left in
                                // inventory[2].
                                AuthGameObject.inventory[2] = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.self_.returnGoldEncrypted(), "#"), this.idone), "#"), this.idtwo), "#"), this.idthree), "#"), this.idfour), "#"), LoginWindow.curday), "#"), this.idfive);
                                this.self_.gameObject.SendMessage("showStatus", "Item Equipped!");
                            }
                            else
                            {
                                this.self_.gameObject.SendMessage("showStatus", "Request Failed!");
                            }
                        }
                        else
                        {
                            this.self_.gameObject.SendMessage("showStatus", "Request Failed!");
                        }
                        // Cleared before the one-second pause, so the flag is already false while
                        // the result text is still on screen.
                        this.self_.isbuying = false;
                        // State 4 runs after the WaitForSeconds. It sends hideStatus, and
                        // YieldDefault(1) then moves to state 1 so later MoveNext calls return
                        // false.
                        return this.Yield(4, new WaitForSeconds(1f));

                    case 4:
                        this.self_.gameObject.SendMessage("hideStatus");
                        this.YieldDefault(1);
                        return false;
                }
                return false;
            }
        }
    }

    /// <summary>
    /// Generator for an upgrade that writes a new value to a named server field and charges its
    /// cost. It keeps its arguments, so each GetEnumerator call starts a separate run from state 0.
    /// </summary>
    [Serializable]
    internal sealed class ModifyValueCoroutine : Boo.Lang.GenericGenerator<WWW>
    {
        /// <summary>
        /// Server field name, sent as field=. value is sent as changeto= and is also stored locally
        /// at inventory[index].
        /// </summary>
        internal string field;
        internal int value;
        internal int index;
        /// <summary>
        /// Credits to charge. The amount is sent negated to addcreds and subtracted from the gold
        /// field of inventory[2].
        /// </summary>
        internal int cost;
        internal ShopGUI self_;

        public ModifyValueCoroutine(string s, int i, int index, int c, ShopGUI self_)
        {
            this.field = s;
            this.value = i;
            this.index = index;
            this.cost = c;
            this.self_ = self_;
        }

        /// <summary>
        /// Each call builds a new enumerator from the stored arguments, so two runs never share
        /// progress.
        /// </summary>
        public override IEnumerator<WWW> GetEnumerator()
        {
            return new ModifyValueEnumerator(this.field, this.value, this.index, this.cost, this.self_);
        }

        /// <summary>
        /// Runs an upgrade through states 0, 2, 3, 4 and 5: key, change request, second key, credit
        /// request, then local bookkeeping.
        /// </summary>
        [Serializable]
        internal sealed class ModifyValueEnumerator : Boo.Lang.GenericGeneratorEnumerator<WWW>, IEnumerator
        {
            /// <summary>
            /// Reused field. It holds the first key for the change request and is replaced by a
            /// fresh key before the credit request, because each serverkey is built from its own
            /// key reply.
            /// </summary>
            internal WWW keyRequest;
            internal WWW changeRequest;
            internal WWW creditRequest;
            internal string field;
            internal int value;
            internal int index;
            internal int cost;
            internal ShopGUI self_;

            public ModifyValueEnumerator(string s, int i, int index, int c, ShopGUI self_)
            {
                this.field = s;
                this.value = i;
                this.index = index;
                this.cost = c;
                this.self_ = self_;
            }

            public override bool MoveNext()
            {
                switch (this._state)
                {
                    case 0:
                        this.self_.isbuying = true;
                        this.self_.gameObject.SendMessage("showStatus", "Upgrading Item...");
                        this.keyRequest = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.self_.keyGen, "username="), Md5Sum.md5(RuntimeServices.op_Addition(AuthGameObject.username, global::DontDestroyOnLoad.hitcollider))));
                        return this.Yield(2, this.keyRequest);

                    case 2:
                        this.changeRequest = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.self_.storeInterface, "username="), AuthGameObject.username), "&request=changevalue"), "&serverkey="), Md5Sum.md5(RuntimeServices.op_Addition(this.keyRequest.text, global::DontDestroyOnLoad.hitcollider))), "&field="), this.field), "&changeto="), this.value.ToString()));
                        return this.Yield(3, this.changeRequest);

                    case 3:
                        // The local inventory slot changes only when the reply has no error and
                        // contains updated. The text check is skipped when there is an error.
                        if (string.IsNullOrEmpty(this.changeRequest.error) && this.changeRequest.text.Contains("updated"))
                        {
                            AuthGameObject.inventory[this.index] = this.value.ToString();
                        }
                        // A fresh key is fetched whatever the change request returned, so the
                        // credit step below runs on every path.
                        this.keyRequest = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.self_.keyGen, "username="), Md5Sum.md5(RuntimeServices.op_Addition(AuthGameObject.username, global::DontDestroyOnLoad.hitcollider))));
                        return this.Yield(4, this.keyRequest);

                    case 4:
                        // changeto is cost times -1, so a cost of 50 sends -50 to addcreds.
                        this.creditRequest = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.self_.storeInterface, "username="), AuthGameObject.username), "&request=addcreds"), "&serverkey="), Md5Sum.md5(RuntimeServices.op_Addition(this.keyRequest.text, global::DontDestroyOnLoad.hitcollider))), "&changeto="), (this.cost * -1).ToString()));
                        return this.Yield(5, this.creditRequest);

                    case 5:
                        // Same success test as the equip path. Only the gold bookkeeping and the
                        // success message depend on it.
                        if (string.IsNullOrEmpty(this.creditRequest.error))
                        {
                            if (this.creditRequest.text.Contains("updated"))
                            {
                                // Gold field becomes parseInt(returnGold()) minus cost: if
                                // returnGold gives 200 and cost is 50, the field is 150. Fields 1
                                // to 4 and 6 are copied from the current inventory[2] and field 5
                                // is replaced by curday. inventory[2] must already hold at least
                                // seven '#'-separated fields, or the [6] index throws.
                                AuthGameObject.inventory[2] = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition((UnityBuiltins.parseInt(this.self_.returnGold()) - this.cost).ToString(), "#"), AuthGameObject.inventory[2].Split(new char[] { '#' })[1]), "#"), AuthGameObject.inventory[2].Split(new char[] { '#' })[2]), "#"), AuthGameObject.inventory[2].Split(new char[] { '#' })[3]), "#"), AuthGameObject.inventory[2].Split(new char[] { '#' })[4]), "#"), LoginWindow.curday), "#"), AuthGameObject.inventory[2].Split(new char[] { '#' })[6]);
                                // Rebuilds the seven fields with returnGoldEncrypted as the first
                                // one. Fields 1 to 4 and 6 are read from the string the previous
                                // line produced, so they are unchanged.
                                AuthGameObject.inventory[2] = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.self_.returnGoldEncrypted(), "#"), AuthGameObject.inventory[2].Split(new char[] { '#' })[1]), "#"), AuthGameObject.inventory[2].Split(new char[] { '#' })[2]), "#"), AuthGameObject.inventory[2].Split(new char[] { '#' })[3]), "#"), AuthGameObject.inventory[2].Split(new char[] { '#' })[4]), "#"), LoginWindow.curday), "#"), AuthGameObject.inventory[2].Split(new char[] { '#' })[6]);
                                this.self_.gameObject.SendMessage("showStatus", "Item Upgraded!");
                            }
                            else
                            {
                                this.self_.gameObject.SendMessage("showStatus", "Request Failed!");
                            }
                        }
                        else
                        {
                            this.self_.gameObject.SendMessage("showStatus", "Request Failed!");
                        }
                        this.self_.isbuying = false;
                        // hideStatus follows straight after the result message here, with no wait
                        // between them.
                        this.self_.gameObject.SendMessage("hideStatus");
                        this.YieldDefault(1);
                        return false;
                }
                return false;
            }
        }
    }

    /// <summary>
    /// Generator for renewing a rented item. It extends the server-side expiry for the item's
    /// field, charges cost, and adds rentTime to the local rent entry.
    /// </summary>
    [Serializable]
    internal sealed class RenewItemCoroutine : Boo.Lang.GenericGenerator<WWW>
    {
        /// <summary>
        /// Index into AuthGameObject.rentarr, also passed to getFieldFor to get the server field
        /// name.
        /// </summary>
        internal int itemIndex;
        internal int cost;
        /// <summary>
        /// Added to the item's rent entry and sent as ex= in the renew request.
        /// </summary>
        internal int rentTime;
        internal ShopGUI self_;

        public RenewItemCoroutine(int i, int c, int rtime, ShopGUI self_)
        {
            this.itemIndex = i;
            this.cost = c;
            this.rentTime = rtime;
            this.self_ = self_;
        }

        public override IEnumerator<WWW> GetEnumerator()
        {
            return new RenewItemEnumerator(this.itemIndex, this.cost, this.rentTime, this.self_);
        }

        [Serializable]
        internal sealed class RenewItemEnumerator : Boo.Lang.GenericGeneratorEnumerator<WWW>, IEnumerator
        {
            /// <summary>
            /// Snapshot of toolbarInt taken when the run starts. success stays false unless state 6
            /// is reached.
            /// </summary>
            internal int tempType;
            internal bool success;
            internal WWW keyRequest;
            internal WWW request;
            internal int itemIndex;
            internal int cost;
            internal int rentTime;
            internal ShopGUI self_;

            public RenewItemEnumerator(int i, int c, int rtime, ShopGUI self_)
            {
                this.itemIndex = i;
                this.cost = c;
                this.rentTime = rtime;
                this.self_ = self_;
            }

            public override bool MoveNext()
            {
                switch (this._state)
                {
                    case 0:
                        this.tempType = this.self_.toolbarInt;
                        this.success = false;
                        this.self_.isbuying = true;
                        this.self_.gameObject.SendMessage("showStatus", "Renewing Item...");
                        this.keyRequest = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.self_.keyGen, "username="), Md5Sum.md5(RuntimeServices.op_Addition(AuthGameObject.username, global::DontDestroyOnLoad.hitcollider))));
                        return this.Yield(2, this.keyRequest);

                    case 2:
                        // A second key is requested. The renew request in state 3 hashes the reply
                        // to this one, not the first.
                        this.keyRequest = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.self_.keyGen, "username="), Md5Sum.md5(RuntimeServices.op_Addition(AuthGameObject.username, global::DontDestroyOnLoad.hitcollider))));
                        return this.Yield(3, this.keyRequest);

                    case 3:
                        // Sends field= from getFieldFor(itemIndex) and ex= as rentTime in decimal.
                        this.request = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.self_.storeInterface, "username="), AuthGameObject.username), "&request=renewitem"), "&serverkey="), Md5Sum.md5(RuntimeServices.op_Addition(this.keyRequest.text, global::DontDestroyOnLoad.hitcollider))), "&field="), this.self_.getFieldFor(this.itemIndex)), "&ex="), this.rentTime.ToString()));
                        return this.Yield(4, this.request);

                    case 4:
                        // Only a reply with no error that contains updated goes on to the charge.
                        // Every other result ends the run here, clearing isbuying and hiding the
                        // status.
                        if (string.IsNullOrEmpty(this.request.error))
                        {
                            if (this.request.text.Contains("updated"))
                            {
                                this.keyRequest = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.self_.keyGen, "username="), Md5Sum.md5(RuntimeServices.op_Addition(AuthGameObject.username, global::DontDestroyOnLoad.hitcollider))));
                                // A new key is needed because the charge request hashes its own
                                // key reply into serverkey.
                                return this.Yield(5, this.keyRequest);
                            }
                            else
                            {
                                this.self_.gameObject.SendMessage("showStatus", "Request Failed!");
                            }
                        }
                        else
                        {
                            this.self_.gameObject.SendMessage("showStatus", "Request Failed!");
                        }
                        this.self_.isbuying = false;
                        this.self_.gameObject.SendMessage("hideStatus");
                        this.YieldDefault(1);
                        return false;

                    case 5:
                        // Charges by sending -1 * cost to addcreds. For example, a cost of 30
                        // sends -30.
                        this.request = new WWW(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.self_.storeInterface, "username="), AuthGameObject.username), "&request=addcreds"), "&serverkey="), Md5Sum.md5(RuntimeServices.op_Addition(this.keyRequest.text, global::DontDestroyOnLoad.hitcollider))), "&changeto="), (-1 * this.cost).ToString()));
                        return this.Yield(6, this.request);

                    case 6:
                        // Same seven-field rebuild as the upgrade path: gold becomes
                        // parseInt(returnGold()) minus cost, field 5 becomes curday, and the other
                        // fields are copied from the current inventory[2].
                        AuthGameObject.inventory[2] = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition((UnityBuiltins.parseInt(this.self_.returnGold()) - this.cost).ToString(), "#"), AuthGameObject.inventory[2].Split(new char[] { '#' })[1]), "#"), AuthGameObject.inventory[2].Split(new char[] { '#' })[2]), "#"), AuthGameObject.inventory[2].Split(new char[] { '#' })[3]), "#"), AuthGameObject.inventory[2].Split(new char[] { '#' })[4]), "#"), LoginWindow.curday), "#"), AuthGameObject.inventory[2].Split(new char[] { '#' })[6]);
                        // Second rebuild with returnGoldEncrypted in the gold slot. Fields 1 to 4
                        // and 6 come from the string just written.
                        AuthGameObject.inventory[2] = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.self_.returnGoldEncrypted(), "#"), AuthGameObject.inventory[2].Split(new char[] { '#' })[1]), "#"), AuthGameObject.inventory[2].Split(new char[] { '#' })[2]), "#"), AuthGameObject.inventory[2].Split(new char[] { '#' })[3]), "#"), AuthGameObject.inventory[2].Split(new char[] { '#' })[4]), "#"), LoginWindow.curday), "#"), AuthGameObject.inventory[2].Split(new char[] { '#' })[6]);
                        // rentarr entry grows by rentTime: a stored 10 with rentTime 5 becomes 15.
                        // The starting value is whatever parseInt makes of the existing string.
                        AuthGameObject.rentarr[this.itemIndex] = (this.rentTime + UnityBuiltins.parseInt(AuthGameObject.rentarr[this.itemIndex])).ToString();
                        this.self_.gameObject.SendMessage("showStatus", "Item Renewed!");
                        // Set only on this completed path. The failure exits in state 4 leave it
                        // false.
                        this.success = true;
                        this.self_.isbuying = false;
                        this.self_.gameObject.SendMessage("hideStatus");
                        this.YieldDefault(1);
                        return false;
                }
                return false;
            }
        }
    }

    [Serializable]
    internal sealed partial class TradeBackCoroutine : Boo.Lang.GenericGenerator<WWW>
    {
        /// <summary>
        /// Same three arguments as the renew generator. They are passed unchanged to each new
        /// TradeBackEnumerator.
        /// </summary>
        internal int itemIndex;
        internal int cost;
        internal int rentTime;
        internal ShopGUI self_;

        public TradeBackCoroutine(int i, int c, int rtime, ShopGUI self_)
        {
            this.itemIndex = i;
            this.cost = c;
            this.rentTime = rtime;
            this.self_ = self_;
        }

        public override IEnumerator<WWW> GetEnumerator()
        {
            return new TradeBackEnumerator(this.itemIndex, this.cost, this.rentTime, this.self_);
        }

        [Serializable]
        internal sealed partial class TradeBackEnumerator : Boo.Lang.GenericGeneratorEnumerator<WWW>, IEnumerator
        {
            /// <summary>
            /// Working state for a trade-back run is kept in fields, which hold their values
            /// between MoveNext calls.
            /// </summary>
            internal int tempType;
            internal bool success;
            internal WWW keyRequest;
            internal string fieldName;
            internal WWW request;
            internal UnityScript.Lang.Array entries;
            internal int entryIndex;
            internal string entry;
            internal int count;
            internal int position;
            internal int total;
            internal string[] parts;
            internal int partIndex;
            internal int itemIndex;
            internal int cost;
            internal int rentTime;
            internal ShopGUI self_;

            /// <summary>
            /// Copies only the four arguments. Every other field starts at its default of null, 0
            /// or false.
            /// </summary>
            public TradeBackEnumerator(int i, int c, int rtime, ShopGUI self_)
            {
                this.itemIndex = i;
                this.cost = c;
                this.rentTime = rtime;
                this.self_ = self_;
            }
        }
    }
}
