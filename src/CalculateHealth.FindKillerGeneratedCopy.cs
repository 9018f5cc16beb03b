/*
 * Handles one kill as a resumable generator, with the killer's name in bmo and the victim's in
 * bmp. MoveNext runs the first pass and then sends each resume to a step keyed by _state. Each
 * step that starts a WWW request yields it with the number of the step that reads its result, so
 * ranking lookups and submits run one after another across frames. bmf, bme, bmd, bmg and bmj
 * carry the request, the random value, the teammate flag, the credits and the XP between steps.
 * ShowKillMessage ends every path and moves to state 1, which stops the generator.
 */
using UnityEngine;
using System.Collections;

public partial class CalculateHealth : Photon.MonoBehaviour
{
	internal sealed partial class FindKillerCoroutine : Boo.Lang.GenericGenerator<WWW>
	{
		internal sealed partial class FindKillerEnumerator : Boo.Lang.GenericGeneratorEnumerator<WWW>, System.Collections.IEnumerator
		{
			/// <summary>
			/// States 2 to 6 resume after the request yielded with that number. State 1 means the
			/// generator has finished. Any other state runs the first pass below.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					return RewardKiller();
				case 3:
					return ReadVictimRank();
				case 4:
					return ReadKillerRank();
				case 5:
					return PenalizeVictim();
				case 6:
					return SubmitKillStat();
				}
				// The integer Random.Range upper bound is exclusive, so this passes about one time
				// in four, and only on the master client. It then starts the win routine for
				// whichever AI name matches the killer.
				if (Random.Range(0, 4) == 0 && PhotonNetwork.isMasterClient)
				{
					if (bmo == MasterServerScript.ainame)
					{
						bms.StartCoroutine_Auto(bms.aiWin(MasterServerScript.ainame));
					}
					if (bmo == MasterServerScript.ainame2)
					{
						bms.StartCoroutine_Auto(bms.aiWin(MasterServerScript.ainame2));
					}
					if (bmo == MasterServerScript.ainame3)
					{
						bms.StartCoroutine_Auto(bms.aiWin(MasterServerScript.ainame3));
					}
				}
				bmb = false;
				bml = 0;
				// Aliases are kept as one pipe-separated preference string. bmb becomes true when
				// the victim is one of them, except for one excluded username. That stops the
				// killstreak and rewards from counting kills on the player's own aliases.
				bmm = PlayerPrefs.GetString("alias", string.Empty).Split(new char[] { '|' });
				bmn = bmm.Length;
				for (; bml < bmn; bml++)
				{
					if (bmm[bml] == bmp && AuthGameObject.username != "AlvaLix")
					{
						bmb = true;
					}
				}
				if (AuthGameObject.username == bmo && !bmb)
				{
					CalculateHealth.killstreak++;
				}
				bmd = false;
				// Teammate kills are only detected outside Deathmatch, Freeplay and Survival. bmd
				// is set when the team2 colour and bmq disagree: red with bmq false, or blue with
				// bmq true.
				if (AuthGameObject.gametype != "Deathmatch" && AuthGameObject.gametype != "Freeplay" && AuthGameObject.gametype != "Survival")
				{
					if (SpawningScript.team2 == "red" && !bmq)
					{
						bmd = true;
					}
					if (SpawningScript.team2 == "blue" && bmq)
					{
						bmd = true;
					}
				}
				if (AuthGameObject.username == bmo && bmd)
				{
					GameObject.Find("/AuthGameObject").SendMessage("gotAch", "Accidents Happen");
				}
				if (bmp == MasterServerScript.ainame || bmp == MasterServerScript.ainame2 || bmp == MasterServerScript.ainame3)
				{
					// Only the master client drops the weapon of a killed AI: a rocket when
					// firetype is 0, otherwise a laser. The drop gets a freshly allocated view ID.
					if (PhotonNetwork.isMasterClient)
					{
						((PhotonView)bms.gameObject.GetComponent(typeof(PhotonView))).RPC("dropWeapon", PhotonTargets.All, bms.aimanager.firetype == 0 ? ((object)"rocket") : ((object)"laser"), bms.transform.position, bms.aimanager.aiteam, PhotonNetwork.AllocateViewID());
					}
				}
				if (bmo == MasterServerScript.ainame || bmo == MasterServerScript.ainame2 || bmo == MasterServerScript.ainame3)
				{
					// An AI kill of a non-guest victim takes 3 points from that victim. The
					// request resumes at state 2, so RewardKiller still runs afterwards.
					if (PhotonNetwork.isMasterClient && !bmp.Contains("guest_"))
					{
						bme = Random.Range(0, 99999);
						bmf = new WWW("http://203.0.113.10/rankingsManager.php?request=submit&key=" + Md5Sum.chq(DontDestroyOnLoad.hitcollider + bme.ToString()) + "&user=" + bmp + "&score=" + (-3).ToString() + "&random=" + bme.ToString());
						return Yield(2, bmf);
					}
				}
				return RewardKiller();
			}

			private bool RewardKiller()
			{
				// Rewards need all of these: the local user is the killer, is not a guest, the
				// victim is not an alias, and the mode is not Freeplay. Otherwise only the message
				// step runs.
				if (!(AuthGameObject.username == bmo) || AuthGameObject.username.Contains("guest_") || bmb || !(AuthGameObject.gametype != "Freeplay"))
				{
					return ShowKillMessage();
				}
				CalculateHealth.roundkills++;
				((PhotonView)GameObject.Find("/GUI/Chat").GetComponent(typeof(PhotonView))).RPC("gotKill", PhotonTargets.All, true, AuthGameObject.username);
				// Without the shop flag, the credit and ranking requests are skipped and only the
				// kill stat is submitted.
				if (!AuthGameObject.shop)
				{
					return SubmitKillStat();
				}
				bmg = 0;
				if (!bmd)
				{
					CalculateHealth.goldearned = (UnityScript.Lang.UnityBuiltins.parseInt(bms.returnGold()) + Mathf.Round(20 + 10 * CalculateHealth.bonus)).ToString();
					CalculateHealth.goldearned = bms.returnGoldEncrypted();
					// With bonus 1 and isunderdog set, this adds 20 + 10 × 1 × 2 = 40 credits. The
					// bonus then rises by 0.3, and stays between 0.5 and 2.
					bmg = (int)(bmg + Mathf.Round(20 + 10 * CalculateHealth.bonus * (RefreshMasterServer.isunderdog ? 2 : 1)));
					CalculateHealth.bonus = Mathf.Clamp(CalculateHealth.bonus + 0.3f, 0.5f, 2f);
				}
				else
				{
					// A teammate kill lowers the bonus by 0.2 and earns no credits.
					CalculateHealth.bonus = Mathf.Clamp(CalculateHealth.bonus - 0.2f, 0.5f, 2f);
				}
				bme = Random.Range(0, 99999);
				// This asks for the victim's rank and resumes at state 3.
				bmf = new WWW("http://203.0.113.10/rankingsManager.php?request=returnspecific&key=" + Md5Sum.chq(DontDestroyOnLoad.hitcollider + bme.ToString()) + "&random=" + bme.ToString() + "&user=" + bmp);
				return Yield(3, bmf);
			}

			private bool ReadVictimRank()
			{
				// Both ranks default to 500 when a lookup fails.
				bmh = 500;
				bmi = 500;
				if (string.IsNullOrEmpty(bmf.error))
				{
					bmh = UnityScript.Lang.UnityBuiltins.parseInt(bmf.text);
				}
				// The killer's rank lookup reuses the random value and key from the victim lookup.
				bmf = new WWW("http://203.0.113.10/rankingsManager.php?request=returnspecific&key=" + Md5Sum.chq(DontDestroyOnLoad.hitcollider + bme.ToString()) + "&random=" + bme.ToString() + "&user=" + AuthGameObject.username);
				return Yield(4, bmf);
			}

			private bool ReadKillerRank()
			{
				if (string.IsNullOrEmpty(bmf.error))
				{
					bmi = UnityScript.Lang.UnityBuiltins.parseInt(bmf.text);
				}
				bme = Random.Range(0, 99999);
				// If the victim ranks higher, bmj grows with the gap. For example, victim 600 and
				// killer 500 give a gap of 100: 5 + 100/√100 = 15. Otherwise bmj is a flat 3. A
				// teammate kill makes it negative.
				bmj = ((bmh <= bmi) ? 3 : Mathf.Round(5 + ((bmh - bmi) / Mathf.Sqrt(bmh - bmi)))) * ((!bmd) ? (1f) : (-1f));
				if (!bmd)
				{
					CalculateHealth.goldearned = (UnityScript.Lang.UnityBuiltins.parseInt(bms.returnGold()) + Mathf.Round(bmj - 2)).ToString();
					bmg = (int)(bmg + Mathf.Round(bmj - 2));
					CalculateHealth.goldearned = bms.returnGoldEncrypted();
				}
				// XP is added even when bmj is negative, so teammate kills reduce totalXPEarned.
				CalculateHealth.totalXPEarned = (int)((float)CalculateHealth.totalXPEarned + bmj);
				if (!bmd)
				{
					CalculateHealth.totalCKills++;
				}
				bmf = new WWW("http://203.0.113.10/rankingsManager.php?request=submit&key=" + Md5Sum.chq(DontDestroyOnLoad.hitcollider + bme.ToString()) + "&user=" + AuthGameObject.username + "&score=" + bmj.ToString() + "&random=" + bme.ToString());
				return Yield(5, bmf);
			}

			private bool PenalizeVictim()
			{
				// The victim loses half the killer's points, so bmj 15 submits −7.5. This does not
				// happen for guests or teammate kills.
				if (!bmp.Contains("guest_") && !bmd)
				{
					bme = Random.Range(0, 99999);
					bmf = new WWW("http://203.0.113.10/rankingsManager.php?request=submit&key=" + Md5Sum.chq(DontDestroyOnLoad.hitcollider + bme.ToString()) + "&user=" + bmp + "&score=" + (-0.5f * bmj).ToString() + "&random=" + bme.ToString());
					return Yield(6, bmf);
				}
				return SubmitKillStat();
			}

			private bool SubmitKillStat()
			{
				// A kill stat is only submitted when running as a web player.
				if (Application.isWebPlayer)
				{
					bmk = GameObject.Find("KongregateAPI");
					((KongregateAPI)bmk.GetComponent(typeof(KongregateAPI))).SubmitStat("TotalKillsEver", 1);
				}
				return ShowKillMessage();
			}

			private bool ShowKillMessage()
			{
				// The message shows only to the killer and not on self-kills. The credits and XP
				// line appears only when bmj is nonzero.
				if (AuthGameObject.username == bmo && AuthGameObject.username != bmp)
				{
					GameObject.Find("/GUI/SubMessage").SendMessage("setMessage", "You " + bmr + " " + bmp + ((!bmd) ? (string.Empty) : (" (your own teammate)")) + "!" + ((!(bmj == 0)) ? ("\n+" + bmg.ToString() + " credits  " + ((!(bmj > 0)) ? (string.Empty) : ("+")) + bmj.ToString() + " XP") : (string.Empty)));
				}
				YieldDefault(1);
				return false;
			}
		}
	}
}
