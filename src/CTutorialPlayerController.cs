/*
 * Runs the player character as a state machine keyed by the integer playerstate, on top of fields
 * it inherits from CPlayerController. Low values are movement and attack states, 20 is a self-buff
 * cast, 301 is death, 900 is a door transition, and 1000 and up is a scripted finish that ends by
 * saving the tutorial result. Update advances animation, timers, breath, attack hit windows and
 * skill spawns, but while CPlayerData.Instance.ispause is set it runs only a paused branch for the
 * states that play out during a pause. FixedUpdate expires buffs and throttles action messages to
 * CNetWork. The trigger callbacks apply traps, bullets, shields, doors and clear zones, usually by
 * setting ispause and a playerstate that Update then finishes; timers mix milliseconds, measured
 * against starttime, with seconds from Time.deltaTime.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CTutorialPlayerController : CPlayerController {

    /// <summary>
    /// Holds the tutorial step objects; OnTriggerStay calls nextStep on its child "0", but only
    /// while that child is active in the hierarchy and the player is inside the Shop trigger.
    /// </summary>
    public GameObject tutorial;

    /// <summary>
    /// Runs in a fixed order: UI lock for finish states, shadow placement, then the paused branch,
    /// which returns early. After that come lazy animation setup, timers, breath, idle friction,
    /// the attack and skill windows, and the end of a buff cast. starttime is stamped last, so the
    /// next frame's DateTime-based countdowns subtract the milliseconds since this point.
    /// </summary>
    void Update() {

        // From state 1000 onward the info popup and option button are forced off every frame, so
        // nothing can reopen them during the finish sequence.
        if (playerstate >= 1000) {
            uiCamera.transform.FindChild("PopUpUI/Info").gameObject.SetActive(false);
            uiCamera.transform.FindChild("HUD/Canvas2/Resource_tap/Option/Button").GetComponent<Button>().enabled = false;
            uiCamera.transform.FindChild("PopUpUI/OptionPopup/Option/Button_Close/Button").GetComponent<CCloseAnimation>().close();
        }

        // Finds the ground below the player and drops the shadow there; hits on Enemy-tagged or
        // trigger colliders are skipped so the shadow does not land on mobs or zones.
        if (_shadow != null) {
            shadowray.origin = transform.position + Vector3.up * 0.5f;
            shadowray.direction = Vector3.down;

            // Start value when nothing is hit: the shadow then ends up far below the player.
            float distance = 100000;

            RaycastHit[] hits = Physics.RaycastAll(shadowray);

            for (int i = 0; i < hits.Length; i++) {
                if (hits[i].transform.tag.Equals("Enemy"))
                    continue;
                if (hits[i].collider.isTrigger)
                    continue;
                if (hits[i].distance < distance)
                    distance = hits[i].distance;
            }
            // Example: the ray starts 0.5 above the player, so a nearest hit at distance 3 lies at
            // player y - 2.5, and the shadow goes to y - 2, which is 0.5 above that surface.
            _shadow.transform.position = transform.position + Vector3.down * (distance - 1);
        }

        // While paused, only the cases below run and the method returns before the timers and
        // starttime stamp at the end; the footstep object is kept off throughout.
        if (CPlayerData.Instance.ispause) {
            transform.FindChild("FootStep").gameObject.SetActive(false);
            // Movement and attack states (6 and below) are frozen in place; the scripted states
            // from 1000 keep their velocity.
            if (playerstate <= 6)
                GetComponent<Rigidbody>().velocity = Vector3.zero;
            // Below 300 the paused branch checks for death: at zero or less hit points it picks
            // the dead clip (the swim variant in water), sets 301 so this runs only once, and
            // disables the capsule collider.
            if (playerstate < 300) {
                if (CPlayerData.Instance.playerHitPoint <= 0) {
                    GetComponent<Rigidbody>().velocity = Vector3.zero;
                    {
                        _animationstate = _animation["Dead"];
                        playerstate = 301;
                        if (isswim)
                            _animationstate = _animation["Swim_Dead"];
						GetComponent<CapsuleCollider >().enabled = false;
                    }
                }
            } else if (playerstate == 301) {
                // State 301 waits until the dead clip's state is no longer enabled, then switches
                // the tracked state to the tombstone clip, again choosing the swim variant in
                // water.
                if (!_animationstate.enabled) {
                    _animationstate = _animation["Tombstone"];
                    if (isswim)
                        _animationstate = _animation["Swim_Tombstone"];
                }
            } else if (playerstate == 900) {
                // State 900 is set by the MoveDoor trigger after teleporting; here it waits for
                // the camera's FadeOut to finish before unpausing and fading back in.
                Animation camani = Camera.main.GetComponent<Animation>();
                if (!camani["FadeOut"].enabled) {
                    CPlayerData.Instance.ispause = false;
                    Camera.main.GetComponent<Animation>().Play("FadeIn");
                    if (isswim) {
                        // Same reset as idleset: cross-fade only when another clip is current, so
                        // an idle or swim clip already playing is not restarted.
                        if (!_animationstate.clip.name.Equals("Swim")) {
                            _animation.CrossFade("Swim");
                            _animationstate = _animation["Swim"];
                        }
                    } else {
                        if (!_animationstate.clip.name.Equals("Idle")) {
                            _animation.CrossFade("Idle");
                            _animationstate = _animation["Idle"];
                        }
                    }
                    // Horizontal speed is cleared except on ice, where the slide is kept.
                    Vector3 velo = GetComponent<Rigidbody>().velocity;
                    velo.x = 0;
                    if (!isonice)
                        GetComponent<Rigidbody>().velocity = velo;
                    playerstate = (int)CPlayerController.states.Idle;
                    onact = "ID";
                    prevdir = "ID";
                    transform.FindChild("FootStep").GetComponent<AudioSource>().Stop();
                    transform.FindChild("FootStep").gameObject.SetActive(false);
                }
            } else if (playerstate == 1000) {
                // State 1000 holds until the player has landed, then starts the run clip and moves
                // to 1001.
                if (!isjumping) {
                    playerstate = 1001;
                    _animation.Play("Run");
                    _animationstate = _animation["Run"];
                }
            } else if (playerstate == 1001) {
                // In 1001 the velocity is overwritten with dir every frame, so gravity and input
                // have no effect on the run.
                GetComponent<Rigidbody>().velocity = dir;
            } else if (playerstate == 1010) {
                // State 1010 counts currenttime down by the milliseconds since the last stamp.
                // Clear_DStart sets it to 5000, so the result appears about five seconds later.
                // FixedUpdate returns early while paused, so it does not overwrite this countdown
                // with its own timestamp.
                if (currenttime > 0.0f)
                    currenttime -= DateTime.Now.Ticks / 10000 - starttime;
                else {
                    // Moving to 1011 ends the countdown; no branch handles 1011, so the player
                    // stays paused with the result popup shown.
                    playerstate = 1011;

                    CPlayerData.Instance.ispause = true;
                    CPlayerData.Instance.playerHitPoint = CPlayerData.Instance.playerMaxHitPoint;
                    // The cash and ticket reward from the first row of the default table is added
                    // only while istutorial is still false. Because istutorial is set to true
                    // below, after this check, the reward is given once, on the first completion.
                    if (!CUILoadingFromCDN.Instance.vd.istutorial) {
                        CPlayerData.Instance.dia += CGameSystemManager.Instance.DefaultFile.Table.Rows[0].Cash;
                        CPlayerData.Instance.ticektcount += CGameSystemManager.Instance.DefaultFile.Table.Rows[0].ticket;
                    }
                    CGameSystemManager.Instance.WhatchedIntro();

                    // Marks the tutorial done at step 9 and writes both the CDN-side data and the
                    // player data, so the state survives a restart.
                    CUILoadingFromCDN.Instance.vd.istutorial = true;
					CUILoadingFromCDN.Instance.vd.tutorialstep = 9;
                    CUILoadingFromCDN.Instance.write();
                    CGameSystemManager.Instance.writePlayerData();
                    uiCamera.transform.FindChild("PopUpUI/Result").gameObject.SetActive(true);
                }
                // Only the 1010 case re-stamps starttime while paused, so each frame of its
                // countdown subtracts a single frame's time.
                starttime = DateTime.Now.Ticks / 10000;
            }
            // Everything below runs only when not paused.
            return;
        }

        // Fetches the Animation from the child named Body on first use and starts idle, so later
        // code can rely on _animationstate being set.
        if (_animation == null) {
            _animation = transform.FindChild("Body").GetComponent<Animation>();
            _animation.Play("Idle");
            _animationstate = _animation["Idle"];
        }

        // Any state of 900 or above pauses the game, so from the next frame on the paused branch
        // drives it.
        if (playerstate >= 900) {
            CPlayerData.Instance.ispause = true;
        }

        // If the animation component has been disabled, it is turned back on with the idle or swim
        // clip and the player returns to idle with a white tint.
        if (!_animation.enabled) {
            _animation.enabled = true;
            if (isswim) {
                _animation.Play("Swim");
                _animationstate = _animation["Swim"];
            } else {
                _animation.Play("Idle");
                _animationstate = _animation["Idle"];
            }
            playerstate = (int)CPlayerController.states.Idle;
            playercolor.r = 1;
            playercolor.g = 1;
            playercolor.b = 1;
        }

        // setInit wires up UI references once; isInit stops it from repeating.
        if (!isInit) {
            setInit();
        }

        // lostcontrolltime is in milliseconds; Push bullets set it to 800, setIdle ignores calls
        // while it is above zero, and OnCollisionStay can clear it early.
        if (lostcontrolltime > 0)
            lostcontrolltime -= DateTime.Now.Ticks / 10000 - starttime;

        // unbeatabletime2 and unbeatabletime count down in seconds of frame time.
        if (unbeatabletime2 > 0)
            unbeatabletime2 -= Time.deltaTime;

        if (unbeatabletime > 0) {
            unbeatabletime -= Time.deltaTime;
            // While invulnerable, changetime counts down in milliseconds and reloads to 100
            // whenever it runs out, giving a 100 ms cycle for as long as unbeatabletime lasts.
            if (changetime > 0) {
                changetime -= DateTime.Now.Ticks / 10000 - starttime;
            } else {
                changetime = 100;
            }
        }

        // While _current is above zero it counts down in milliseconds; once it reaches zero
        // gravity is switched on for the rigidbody.
        if (_current <= 0)
            GetComponent<Rigidbody>().useGravity = true;
        else {
            _current -= DateTime.Now.Ticks / 10000 - starttime;
        }

        if (isswim) {
            if (breathtime > 0) {
                bool isresister = false;
                float vamount = 1;
                // A LongBreath buff scales how fast breath drains by its value; if several match,
                // the last one wins. Example: value 0.5 makes a breathtime of 10 last 20 seconds.
                for (int i = 0; i < CPlayerData.Instance.buff.Count; i++) {
                    if (CPlayerData.Instance.buff[i].buff.Equals("LongBreath")) {
                        isresister = true;
                        vamount = CPlayerData.Instance.buff[i].value;
                    }
                }
                if (!isresister)
                    breathtime -= Time.deltaTime;
                else
                    breathtime -= Time.deltaTime * vamount;
                // The breath bar shows the remaining fraction of the full breathtimer.
                breath.GetComponent<Image>().fillAmount = breathtime / breathtimer;
            } else {
                // Running out of breath drowns the player: hit points go to 0 and the game pauses,
                // so next frame the paused branch sees zero hit points and moves to state 301 with
                // the swim dead clip.
                breath.GetComponent<Image>().fillAmount = 0;
                CPlayerData.Instance.ispause = true;
                {
                    _animation.Play("Swim_Dead");
                    _animationstate = _animation["Swim_Dead"];
                    GetComponent<Rigidbody>().isKinematic = true;
					GetComponent<CapsuleCollider >().enabled = false;
                    CPlayerData.Instance.playerHitPoint = 0;
                    breatheffect.gameObject.SetActive(false);
					uiCamera.GetComponent<CUIController>().setPlayerHitPoint();
                }
            }
        }

        if (!isonice) {
            // Idle friction on land: horizontal speed is cut by 10% each frame, so 10 becomes 9,
            // then 8.1, and so on; on ice it is left alone.
            if (playerstate == (int)states.Idle) {
                Vector3 velo = GetComponent<Rigidbody>().velocity;
                velo.x *= 0.9f;
                GetComponent<Rigidbody>().velocity = velo;
            }
        }

        // States 4 to 6 are the attack states. Horizontal speed is halved each frame during a
        // normal attack but only cut by 10% during a skill, so skills keep more momentum.
        if ((playerstate >= 4 && playerstate <= 6)) {
            Vector2 velo = GetComponent<Rigidbody>().velocity;
            if (!isskill)
                velo.x *= 0.5f;
            else velo.x *= 0.9f;
            GetComponent<Rigidbody>().velocity = velo;
            // In state 4 the weapon hitbox stays off for the first 5% of the clip, then comes on;
            // the attack sound starts once past that point if it is not already playing.
            if (playerstate == 4) {
                if (_animationstate.normalizedTime < 0.05f)
                    weaponecollision.gameObject.SetActive(false);
                else
                    weaponecollision.gameObject.SetActive(true);
                if (_animationstate.normalizedTime > 0.05f) {
                    if (!attackaudio.isPlaying)
                        attackaudio.Play();
                }
            }

            if (isskill) {
                // Skill2 fires at 52% of its clip and the other skills at 80%. Clearing isskill
                // afterwards makes each skill spawn only once per cast.
                if (buff.Equals("Skill2")) {
                    if (_animationstate.normalizedTime > 0.52f) {

                        // The weapon area's damage becomes the weapon's atk times the skill's
                        // damage factor. Example: atk 40 and skilldmg 1.5 give 60. The melee
                        // hitbox's collisions are cleared and it is turned off, so the projectile
                        // carries the hit.
                        if (weaponecollision.skillbullet != null) {
                            weaponecollision.transform.parent.FindChild("Iamge/WeaponArea").GetComponent<CCheckWeapontoMob>().removecolls();
                            weaponecollision.transform.parent.FindChild("Iamge/WeaponArea").GetComponent<CCheckWeapontoMob>().atk = (int)(weaponecollision.atk * useskill.skilldmg);
                            weaponecollision.removecolls();
                            weaponecollision.gameObject.SetActive(false);

                            // The bullet is a copy of the selected skill object, placed at the
                            // Point child, or at Point_L for laser skills, and given the weapon's
                            // power and atk.
                            GameObject bullet = Instantiate(useskill.gameObject);
                            bullet.transform.position = weaponecollision.transform.parent.FindChild("Point").position;
                            if (bullet.GetComponent<CPlayerSkillBullet>().Type == CPlayerSkillBullet.SkillType.Lazer) {
                                bullet.transform.position = weaponecollision.transform.parent.FindChild("Point_L").position;
                            }
                            bullet.transform.eulerAngles = transform.eulerAngles;
                            // eulerAngles.y lies in the range 0 to 360, so the first test only
                            // matches a facing of exactly 0, which fires right. A facing of 90 or
                            // more, such as 180, fires left.
                            if (transform.eulerAngles.y <= 0)
                                bullet.GetComponent<CPlayerSkillBullet>().dir.x = 1;
                            else if (transform.eulerAngles.y >= 90)
                                bullet.GetComponent<CPlayerSkillBullet>().dir.x = -1;
                            bullet.GetComponent<CPlayerSkillBullet>().power = weaponecollision.power;
                            bullet.GetComponent<CPlayerSkillBullet>().weaponedmg = weaponecollision.atk;
                            bullet.SetActive(true);
                        }
                        isskill = false;
                        attackaudio.Play();
                    }
                } else {
                    // At 80% the Skill child plays its animation and the weapon's skill effect is
                    // spawned at the weapon, parented to the player with no local rotation so it
                    // turns with the player.
                    if (_animationstate.normalizedTime > 0.8f) {
                        transform.FindChild("Skill").gameObject.SetActive(true);
                        transform.FindChild("Skill").GetComponent<Animation>().Play();
                        GameObject eff = Instantiate(weaponecollision.skilleffect);
                        eff.transform.position = weapon.position;
                        eff.transform.parent = transform;
                        eff.transform.localEulerAngles = Vector3.zero;
                        // If the first skill bullet is of the MeleeIncrease type, no projectile is
                        // spawned: the effect's own damage area takes atk times skilldmg and the
                        // normal weapon hitbox is cleared and turned off. Any other type spawns a
                        // bullet exactly as in the Skill2 case.
                        if (weaponecollision.skillbullet != null) {
                            if (weaponecollision.skillbullet[0].GetComponent<CPlayerSkillBullet>().Type == CPlayerSkillBullet.SkillType.MeleeIncrease) {
                                eff.transform.FindChild("spark 08s/effect").GetComponent<CCheckWeapontoMob>().atk = (int)(weaponecollision.atk * useskill.skilldmg);
								weaponecollision.removecolls();
								weaponecollision.gameObject.SetActive(false);
                            } else {
                                GameObject bullet = Instantiate(useskill.gameObject);
                                bullet.transform.position = weaponecollision.transform.parent.FindChild("Point").position;
                                if (bullet.GetComponent<CPlayerSkillBullet>().Type == CPlayerSkillBullet.SkillType.Lazer) {
                                    bullet.transform.position = weaponecollision.transform.parent.FindChild("Point_L").position;
                                }
                                bullet.transform.eulerAngles = transform.eulerAngles;
                                if (transform.eulerAngles.y <= 0)
                                    bullet.GetComponent<CPlayerSkillBullet>().dir.x = 1;
                                else if (transform.eulerAngles.y >= 90)
                                    bullet.GetComponent<CPlayerSkillBullet>().dir.x = -1;
                                bullet.GetComponent<CPlayerSkillBullet>().power = weaponecollision.power;
                                bullet.GetComponent<CPlayerSkillBullet>().weaponedmg = weaponecollision.atk;
                                bullet.SetActive(true);
                            }
                        }
                        isskill = false;
                        attackaudio.Play();
                    }
                }
            }
            // When the attack clip stops, stored hits are cleared and the weapon and its Effect
            // child are hidden before the player returns to idle, or to swim in water.
            if (!_animationstate.enabled) {
                weaponecollision.removecolls();
                weapon.gameObject.SetActive(false);
                if (weaponecollision.transform.parent.FindChild("Effect") != null)
                    weaponecollision.transform.parent.FindChild("Effect").gameObject.SetActive(false);
                _animation.Play("Idle");
                _animationstate = _animation["Idle"];
                if (isswim) {
                    _animation.Play("Swim");
                    _animationstate = _animation["Swim"];
                }
                playerstate = (int)CPlayerController.states.Idle;
            }
        }

        // State 20 is the self-buff cast started by UserSkill. Nothing is applied until its clip
        // finishes; then the buff timer UI, its named effect and the buff list entry are all set
        // up at once.
        if (playerstate == 20) {
            if (!_animationstate.enabled) {
                uiCamera.transform.FindChild("HUD/Joystick/Canvas/Image/Buff/Shadow").GetComponent<CUITimerFillAmount>().settime(useskill.range, useskill._skillIcon);
                uiCamera.transform.FindChild("HUD/Joystick/Canvas/Image/Buff").gameObject.SetActive(true);
                transform.FindChild("Effect/" + buff).gameObject.SetActive(true);
                transform.FindChild("Effect/" + buff).GetComponent<CTimerEmit>().timer = useskill.range;

                // FixedUpdate counts this entry down and reverses its effect when it expires; the
                // shield entry can also be removed early by the hit handlers when the shield is
                // used up.
                CPlayerData.Instance.buff.Add(new UserBuff(buff, useskill.range, useskill.power));

                if (buff.Equals("Shiled")) {
                    // The shield is a share of max hit points. Example: max 200 and power 0.3 give
                    // 60. fshield keeps the starting value so later hits can show the remaining
                    // fraction on the bar.
                    fshield = shiled = (int)(CPlayerData.Instance.playerMaxHitPoint * useskill.power);
                    uiCamera.transform.FindChild("HUD/Joystick/Canvas/Hpbar/Shiled_Bar").GetComponent<Image>().fillAmount = 1;
                } else if (buff.Equals("Defence")) {
                    // Defence reads its armor from the second skill bullet's power rather than
                    // from the used skill.
                    armor = (int)weaponecollision.skillbullet[1].GetComponent<CPlayerSkillBullet>().power;
                } else if (buff.Equals("AddAtk")) {
                    weaponecollision.addatk = (int)(weaponecollision.atk * useskill.power);
                } else if (buff.Equals("AtkUp")) {
                    prevatk = weaponecollision.atk;
                    // AtkUp saves the old atk in prevatk, which FixedUpdate restores on expiry.
                    // Example: atk 40 and power 0.25 give 50.
                    weaponecollision.atk = weaponecollision.atk + (int)(weaponecollision.atk * useskill.power);
                } else if (buff.Equals("AntiRegiest")) {
                    weaponecollision.regiest = (int)useskill.power;
                } else if (buff.Equals("Unbeatable")) {
                    // Unbeatable copies the skill range into unbeatabletime, which Update counts
                    // down in seconds.
                    unbeatabletime = useskill.range;
                } else if (buff.Equals("IceBreak")) {
                    isonice = false;
                }
                // The idle clip is set first and replaced by swim in water, so the player comes
                // out of the cast in the right pose.
                _animation.Play("Idle");
                _animationstate = _animation["Idle"];
                if (isswim) {
                    _animation.Play("Swim");
                    _animationstate = _animation["Swim"];
                }
                playerstate = (int)CPlayerController.states.Idle;
            }
        }
        // Timestamp in milliseconds (ticks are 100 ns, so dividing by 10000 gives ms); every
        // DateTime-based countdown above uses it.
        starttime = DateTime.Now.Ticks / 10000;
    }

    /// <summary>
    /// 조이스틱 이동을 지정방향으로 일시적으로 고정해 줄때 사용 예) 사다리, 계단
    /// </summary>
    public void setPrevDir(string s) {
        prevdir = s;
    }

    /// <summary>
    /// Returns the player to idle at once, whatever the current state. Setting onact to "ID" makes
    /// FixedUpdate send one idle action message, and it is used when a lock switch pauses the game.
    /// </summary>
    public void idleset() {
        if (isswim) {
            if (!_animationstate.clip.name.Equals("Swim")) {
                _animation.CrossFade("Swim");
                _animationstate = _animation["Swim"];
            }
        } else {
            if (!_animationstate.clip.name.Equals("Idle")) {
                _animation.CrossFade("Idle");
                _animationstate = _animation["Idle"];
            }
        }
        Vector3 velo = GetComponent<Rigidbody>().velocity;
        velo.x = 0;
        if (!isonice)
            GetComponent<Rigidbody>().velocity = velo;
        playerstate = (int)CPlayerController.states.Idle;
        onact = "ID";
        prevdir = "ID";
        transform.FindChild("FootStep").GetComponent<AudioSource>().Stop();
        transform.FindChild("FootStep").gameObject.SetActive(false);
    }

    public void setIdle() {
        // Ignored while knockback control loss is running, and it only ends the move state 1, so
        // attacks, jumps and scripted states are not cut short.
        if (lostcontrolltime > 0)
            return;
        if (playerstate == 1) {
            if (isswim) {
                if (!_animationstate.clip.name.Equals("Swim")) {
                    _animation.CrossFade("Swim");
                    _animationstate = _animation["Swim"];
                }
            } else {
                if (!_animationstate.clip.name.Equals("Idle")) {
                    _animation.CrossFade("Idle");
                    _animationstate = _animation["Idle"];
                }
            }
            Vector3 velo = GetComponent<Rigidbody>().velocity;
            velo.x = 0;
            if (!isonice)
                GetComponent<Rigidbody>().velocity = velo;
            playerstate = (int)CPlayerController.states.Idle;
            onact = "ID";
            prevdir = "ID";
            transform.FindChild("FootStep").GetComponent<AudioSource>().Stop();
            transform.FindChild("FootStep").gameObject.SetActive(false);
        }
    }

    void FixedUpdate() {

        // When paused below 1000, gravity and velocity are zeroed so the player hangs still; the
        // finish states from 1000 keep their physics so the scripted run can move.
        if (CPlayerData.Instance.ispause) {
            if (playerstate < 1000) {
                Physics.gravity = Vector3.zero;
                GetComponent<Rigidbody>().velocity = Vector3.zero;
            }
            return;
        }

        // A y of zero or below, which covers both the paused zero value and -48 itself, sets
        // gravity back to -48 on every unpaused step.
        if (Physics.gravity.y <= 0f)
            Physics.gravity = new Vector3(0, -48, 0);

        // Buff timers count down in milliseconds of physics time. When one runs out, its change is
        // undone, its effect child is hidden and the entry is removed from the shared buff list.
        for (int i = 0; i < CPlayerData.Instance.buff.Count; i++) {
            if (CPlayerData.Instance.buff[i].currenttime > 0) {
                CPlayerData.Instance.buff[i].currenttime -= Time.fixedDeltaTime * 1000f;
            } else {
                if (CPlayerData.Instance.buff[i].buff.Equals("Shiled")) {
                    shiled = 0;
                    uiCamera.transform.FindChild("HUD/Joystick/Canvas/Hpbar/Shiled_Bar").GetComponent<Image>().fillAmount = 0;
                } else if (CPlayerData.Instance.buff[i].buff.Equals("Defence")) {
                    armor = 0;
                } else if (CPlayerData.Instance.buff[i].buff.Equals("AddAtk")) {
                    weaponecollision.addatk = 0;
                } else if (CPlayerData.Instance.buff[i].buff.Equals("AtkUp")) {
                    // Restores the atk saved when AtkUp was applied.
                    weaponecollision.atk = prevatk;
                } else if (CPlayerData.Instance.buff[i].buff.Equals("AntiRegiest")) {
                    weaponecollision.regiest = 0;
                } else if (CPlayerData.Instance.buff[i].buff.Equals("IceBreak")) {
                    // IceBreak's expiry restores the scene's original ice state.
                    isonice = isoriginice;
                }
                transform.FindChild("Effect/" + CPlayerData.Instance.buff[i].buff).gameObject.SetActive(false);
                CPlayerData.Instance.buff.Remove(CPlayerData.Instance.buff[i]);
            }
        }


        // Action messages go out at most once per 100 ms; in this method currenttime holds the
        // millisecond timestamp of the last send.
        if (DateTime.Now.Ticks / 10000 >= currenttime + 100) {
            if (!onact.Equals("ID")) {
                // While an action continues, the message repeats with only x; a new action also
                // sends y. Positions use two decimals, so 3.456 is sent as 3.46.
                if (!prevact.Equals(onact)) {
                    CNetWork.Instance.send("req : act : " + onact + " : " + transform.position.x.ToString("F2") + " : " + transform.position.y.ToString("F2"));
                } else
                    CNetWork.Instance.send("req : act : " + onact + " : " + transform.position.x.ToString("F2"));
                prevact = onact;
            } else {
                // Idle is reported only once, when the action changes to "ID"; after that nothing
                // is sent until the player acts again.
                if (!onact.Equals(prevact)) {
                    CNetWork.Instance.send("req : act : " + onact + " : " + transform.position.x.ToString("F2") + " : " + transform.position.y.ToString("F2"));
                    prevact = onact;
                }
            }
            currenttime = (DateTime.Now.Ticks / 10000);
        }
    }

    void setInit() {
        // Looks up the UI camera and joystick transforms by name, so these scene objects must
        // exist before the first unpaused Update.
        uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();

        Joystick_Base = GameObject.Find("UICamera").transform.FindChild("HUD").FindChild("Joystick").FindChild("Base");
        Joystick_Stick = GameObject.Find("UICamera").transform.FindChild("HUD").FindChild("Joystick").FindChild("Base").FindChild("Addtive");

        uiCamera.transform.FindChild("HUD/Joystick/Canvas/Skill").gameObject.SetActive(false);
        uiCamera.transform.FindChild("HUD/Joystick/Canvas/Skill2").gameObject.SetActive(false);
        // Both skill buttons start hidden; outside the first scene they are shown for each skill
        // bullet present (one bullet shows Skill, two also show Skill2), and each is bound to this
        // controller.
        if (Application.loadedLevel > 0) {
            if (weaponecollision.skillbullet.Length > 0) {
                uiCamera.transform.FindChild("HUD/Joystick/Canvas/Skill").GetComponent<CTutorialButtonGetEventRight>().setSkill2(this);
                uiCamera.transform.FindChild("HUD/Joystick/Canvas/Skill").gameObject.SetActive(true);
            }

            if (weaponecollision.skillbullet.Length > 1) {
                uiCamera.transform.FindChild("HUD/Joystick/Canvas/Skill2").GetComponent<CTutorialButtonGetEventRight>().setSkill2(this);
                uiCamera.transform.FindChild("HUD/Joystick/Canvas/Skill2").gameObject.SetActive(true);
            }
        }

        isInit = true;
    }

    /// <summary>
    /// Only a grounded player gets the slowness debuff (value 2); a jump avoids the quake.
    /// </summary>
    public void checkEarthquke() {
        if (!isjumping)
            CPlayerData.Instance.addDeBuff(new DeBuff((int)DeBuff.Type.slowness, 2));
    }

    /// <summary>
    /// The string argument is not used; the call goes to the unit's skill command when the unit
    /// allows a skill.
    /// </summary>
    public bool SkillAttack(string s, int i) {
        if (unit.CanIUseSkill())
        {
            unitCommand.Skill(i);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Refused above state 5; a call made while UserSkill2 is already current returns true without
    /// restarting it. Otherwise it enters state 20 with the skill from slot i and buff name s, and
    /// Update applies the buff when the clip ends.
    /// </summary>
    public bool UserSkill (string s, int i) {
        if (playerstate > 5)
            return false;
        if (!_animationstate.clip.name.Equals("UserSkill2")) {
            playerstate = 20;
            useskill = weaponecollision.skillbullet[i].GetComponent<CPlayerSkillBullet>();
            _animation.Play("UserSkill2");
            _animationstate = _animation["UserSkill2"];
            buff = s;
        }
        return true;
    }

    public void clearsrs() {
        // Clears the srs collection inherited from the base controller.
        srs.Clear();
    }

    void OnCollisionEnter(Collision coll) {

    }

    void OnCollisionStay(Collision coll) {
        // Any contact ends a knockback whose remaining control loss is 600 ms or less. Example: a
        // Push sets 800, so once 200 ms have passed, touching something gives control back.
        if (lostcontrolltime > 0 && lostcontrolltime <= 600)
            lostcontrolltime = 0;
        // A jump ends when a non-trigger surface lies within 0.1 below RayBottom.
        if (isjumping) {
            jumpray.direction = Vector3.down;
            jumpray.origin = RayBottom.position;
            RaycastHit[] hits = Physics.RaycastAll(jumpray);
            for (int i = 0; i < hits.Length; i++) {
                if (hits[i].collider.isTrigger)
                    continue;
                if (hits[i].distance <= 0.1f) {
                    isjumping = false;
                }
            }
        }
    }

    /// <summary>
    /// Leaving water removes drag; leaving an area with CDontFollow returns the follow camera to
    /// the Releasex mode.
    /// </summary>
    void OnTriggerExit(Collider collider) {
        if (collider.tag.Equals("WaterZone"))
            GetComponent<Rigidbody>().drag = 0;
        if (collider.tag.Equals("ObjectTrigger")) {
            if (collider.GetComponent<CDontFollow>() != null) {
                Camera.main.GetComponent<CFollowCamera>().state = (int)CFollowCamera.Followtype.Releasex;
            }
        }
    }

    void OnTriggerStay(Collider collider) {

        // While paused, only the Clear_DEnd zone is checked; it puts the player into the 1010
        // result countdown.
        if (CPlayerData.Instance.ispause) {
            if (collider.name.Equals("Clear_DEnd")) {
                playerstate = 1010;
            }
            return;
        }
        // Hitting a lock switch in an attack state (4 or above) pauses the game, shows the lock
        // object and stops the player in idle.
        if (collider.name.Equals("Switch")) {
            if (collider.GetComponent<CSimpleLock>() != null) {
                if (playerstate >= 4) {
                    CPlayerData.Instance.ispause = true;
                    collider.GetComponent<CSimpleLock>().lockobject.SetActive(true);
                    idleset();
                }
            }
        }

        // The map popup opens only in the first scene and only when no next-level progress is set;
        // CTargetOnOff is disabled on it.
        if (collider.name.Equals("MapOpenTrigger")) {
            if (Application.loadedLevel == 0) {
                if (CPlayerData.Instance.nextlevelprogress == null) {
                    uiCamera.transform.FindChild("PopUpUI").gameObject.SetActive(true);
                    uiCamera.transform.FindChild("PopUpUI/Map").gameObject.SetActive(true);
                    uiCamera.transform.FindChild("PopUpUI/Map").GetComponent<CTargetOnOff>().enabled = false;
                }
            }
        }

        // In water a FastSwim buff lowers drag from 20 by its value, as setSwim does on entry.
        if (collider.tag.Equals("WaterZone")) {
            if (isswim) {
                for (int i = 0; i < CPlayerData.Instance.buff.Count; i++) {
                    if (CPlayerData.Instance.buff[i].buff.Equals("FastSwim")) {
                        GetComponent<Rigidbody>().drag = 20 - CPlayerData.Instance.buff[i].value;
                    }
                }
            }
        }

        // A door needs an attack (state 4) to use: the player is teleported to the target at once
        // while the camera fades out, and Update's 900 branch ends the move after the fade.
        if (collider.name.Equals("MoveDoor") && playerstate == 4) {
            if (collider.GetComponent<CNextMoveTarget>() != null) {
                playerstate = 900;
                CPlayerData.Instance.ispause = true;
                Camera.main.GetComponent<Animation>().Play("FadeOut");
                weaponecollision.gameObject.SetActive(false);
                transform.position = collider.GetComponent<CNextMoveTarget>().target.transform.position;
            }
        }

        if (collider.name.Equals("PrincessColl")) {
            // The princess trigger fires once: after setstate is called on the root's
            // CPrincessInGame, the collider object is turned off.
            collider.transform.root.GetComponent<CPrincessInGame>().setstate();
            collider.gameObject.SetActive(false);
        }

        // Reaching the clear start pauses the game, records the lap time and starts the 5000 ms
        // countdown in state 1010. The trigger is turned off so it fires only once, and unit
        // control is turned off for the victory sequence.
        if (collider.name.Equals("Clear_DStart")) {
            CPlayerData.Instance.ispause = true;
            playerstate = 1010;
            _animationstate = _animation["Idle"];
            CPlayerData.Instance.finishlaptime = CPlayerData.Instance.laptime;
            transform.FindChild("FootStep").GetComponent<AudioSource>().Stop();
            transform.FindChild("FootStep").gameObject.SetActive(false);
            collider.gameObject.SetActive(false);
            currenttime = 5000;
            uiCamera.transform.FindChild("FireWork").gameObject.SetActive(true);

            Unit.unitControl = false;
            unit.In_Victory();
		}

		if (collider.tag.Equals("ObjectTrigger")) {
			if (collider.GetComponent<CDontFollow>() != null) {
				// The camera follow mode is taken from the zone's CDontFollow setting on every
				// frame inside it; OnTriggerExit sets it back to Releasex.
				Camera.main.GetComponent<CFollowCamera>().state = collider.GetComponent<CDontFollow>().x;
			}

            if (collider.name.Equals("Shop") )
                if ( tutorial.transform.FindChild("0").gameObject.activeInHierarchy)
                    tutorial.transform.FindChild("0").GetComponent<CTutorialController>().nextStep();
            // The hospital popup opens and the game pauses only while the unit's state is Attack.
            if (unit.stateCur == FsmState.Attack && collider.name.Equals("Hospital"))
            {
                uiCamera.transform.FindChild("PopUpUI").gameObject.SetActive(true);
                uiCamera.transform.FindChild("PopUpUI").FindChild("Hospital").gameObject.SetActive(true);
                uiCamera.transform.FindChild("HUD/Canvas2/Resource_tap/Complete").gameObject.SetActive(false);
                CPlayerData.Instance.ispause = true;

            }
        }

        // Poison fog kills at once: hit points go to 0, the retry button is hidden and the game
        // pauses, so Update's paused branch runs the death sequence.
        if (collider.tag.Equals("PoisionFog")) {
            CPlayerData.Instance.ispause = true;
            uiCamera.GetComponent<CUIController>().retrybutton.SetActive(false);
            CPlayerData.Instance.playerHitPoint = 0;
            uiCamera.GetComponent<CUIController>().setPlayerHitPoint();
        } else if (collider.tag.Equals("Trap")) {
            // unbeatabletime2 is a one-second grace period set after a shield absorbs a hit, so
            // one trap is not counted against the shield on every frame it is touched.
            if (unbeatabletime2 > 0)
                return;
            // At one hit point or less the player gets two seconds of invulnerability before
            // damage is checked, so a trap cannot bring a player at 1 down further.
            if (CPlayerData.Instance.playerHitPoint <= 1)
                unbeatabletime = 2f;
            if (shiled > 0) {
                int total = 0;
                // Trap damage is read from InterfaceTrap on the collider's parent, or failing that
                // on its grandparent; if neither exists the hit counts as 0.
                if (collider.transform.parent.GetComponent<InterfaceTrap>() != null)
                    total = collider.transform.parent.GetComponent<InterfaceTrap>().damage;
                else if (collider.transform.parent.parent.GetComponent<InterfaceTrap>() != null)
                    total = collider.transform.parent.parent.GetComponent<InterfaceTrap>().damage;


                GameObject go = Instantiate(shiledefonts);
                go.transform.position = transform.position + Vector3.up * 2;
                // Floating digits show the absorbed amount, the smaller of damage and shield, for
                // places 1 to 10000; zero leading places are skipped. Example: 37 turns on child
                // "1" digit "7" and child "10" digit "3".
                for (int i = 1; i < 100000; i *= 10) {
                    if (total < shiled) {
                        if ((total / i) > 0) {

                            int digit = total / i % 10;

                            go.transform.FindChild(i + "").FindChild(digit + "").gameObject.SetActive(true);
                        }
                    } else {
                        if ((shiled / i) > 0) {
                            int digit = shiled / i % 10;

                            go.transform.FindChild(i + "").FindChild(digit + "").gameObject.SetActive(true);
                        }
                    }
                }
                unbeatabletime2 = 1;

                // The shield can go negative; that value is the leftover damage the code below
                // applies. The bar shows shiled over fshield.
                shiled -= total;
                uiCamera.transform.FindChild("HUD/Joystick/Canvas/Hpbar/Shiled_Bar").GetComponent<Image>().fillAmount = (float)shiled / (float)fshield;
                // A used-up shield removes the Shiled buff entry, its effect and the buff icon
                // right away instead of waiting for expiry.
                if (shiled <= 0) {
                    for (int i = 0; i < CPlayerData.Instance.buff.Count; i++) {
                        if (CPlayerData.Instance.buff[i].buff.Equals("Shiled")) {
                            uiCamera.transform.FindChild("HUD/Joystick/Canvas/Image/Buff").gameObject.SetActive(false);
                            transform.FindChild("Effect/Shiled").gameObject.SetActive(false);
                            CPlayerData.Instance.buff.Remove(CPlayerData.Instance.buff[i]);
                            uiCamera.transform.FindChild("HUD/Joystick/Canvas/Hpbar/Shiled_Bar").GetComponent<Image>().fillAmount = 0;
                        }
                    }
                }
            }

            // A shield that is still up took the whole hit, so no hit point damage follows.
            if (shiled > 0)
                return;

            // Damage applies only outside invulnerability; each hit grants two seconds of it,
            // plays the hit sound, vibrates, shakes the camera and spawns a copy of Effect1 on the
            // player.
            if (unbeatabletime <= 0) {
                if (!hitudio.isPlaying) {
                    hitudio.Play();
                }

                CPlayerData.Instance.vibe();
                Camera.main.GetComponent<Animation>().Play("damaged");

                unbeatabletime = 2f;
                changetime = 0;
                playercolor.r = 1;
                playercolor.g = 1;
                playercolor.b = 1;
                GameObject eff = Instantiate(transform.FindChild("Effect").FindChild("Effect1").gameObject);
                eff.transform.parent = transform;
                eff.transform.parent = transform;
                eff.transform.localPosition = new Vector3(0, 0, 0);
                eff.SetActive(true);
                delta = 0;

                int total = 0;
                // Shield overflow: a negative shield is the damage left over; armor takes its share
                // and the rest goes to hit points. Example: shield -15, armor 5 takes and shows 10.
                if (shiled < 0) {
                    total = Mathf.Max(-shiled - armor, 0);
                    CPlayerData.Instance.playerHitPoint -= total;
                    shiled = 0;
                } else {
                    if (collider.transform.parent.GetComponent<InterfaceTrap>() != null)
                        total = collider.transform.parent.GetComponent<InterfaceTrap>().damage;
                    else if (collider.transform.parent.parent.GetComponent<InterfaceTrap>() != null)
                        total = collider.transform.parent.parent.GetComponent<InterfaceTrap>().damage;

                    // With no shield left, the trap's full damage is subtracted; armor enters only
                    // the overflow case above.
                    if (collider.transform.parent.GetComponent<InterfaceTrap>() != null)
                        CPlayerData.Instance.playerHitPoint -= collider.transform.parent.GetComponent<InterfaceTrap>().damage;
                    else if (collider.transform.parent.parent.GetComponent<InterfaceTrap>() != null)
                        CPlayerData.Instance.playerHitPoint -= collider.transform.parent.parent.GetComponent<InterfaceTrap>().damage;
                }

                GameObject go = Instantiate(damagefonts);
                go.transform.position = transform.position + Vector3.up * 1.6f;

                // Same place-by-place digit display as above, showing the damage dealt; a total of
                // 0 shows no digits.
                for (int i = 1; i < 100000; i *= 10) {
                    if ((total / i) > 0) {
                        int digit = total / i % 10;

                        go.transform.FindChild(i + "").FindChild(digit + "").gameObject.SetActive(true);
                    }
                }

                // Trap damage never takes the player below one hit point.
                if (CPlayerData.Instance.playerHitPoint < 1)
                    CPlayerData.Instance.playerHitPoint = 1;
                uiCamera.GetComponent<CUIController>().setPlayerHitPoint();
            }
        } else if (collider.tag.Equals("Boss")) {
            if (unbeatabletime <= 0) {
                if (!hitudio.isPlaying) {
                    hitudio.Play();
                }
                unbeatabletime = 2f;
                changetime = 0;
                playercolor.r = 1;
                playercolor.g = 1;
                playercolor.b = 1;
                GameObject eff = Instantiate(transform.FindChild("Effect").FindChild("Effect1").gameObject);
                eff.transform.parent = transform;
                eff.transform.parent = transform;
                eff.transform.localPosition = new Vector3(0, 0, 0);
                eff.SetActive(true);
                delta = 0;

                Vector3 velo = GetComponent<Rigidbody>().velocity;
                velo.x = 0;
                GetComponent<Rigidbody>().velocity = velo;

                float power = collider.transform.parent.GetComponent<InterfaceNonePlayer>().knockbackpower;
                if ((transform.FindChild("bottom").position.x - collider.transform.position.x) < 0)
                    GetComponent<Rigidbody>().AddForce(new Vector2(-250 * power, 0f));
                else if ((transform.FindChild("bottom").position.x - collider.transform.position.x) > 0)
                    GetComponent<Rigidbody>().AddForce(new Vector2(250 * power, 0f));

                // The Boss case subtracts atk without the floor of one used for traps and bullets.
                CPlayerData.Instance.playerHitPoint -= collider.transform.parent.GetComponent<InterfaceNonePlayer>().atk;
                uiCamera.GetComponent<CUIController>().setPlayerHitPoint();
            }
        } else if (collider.tag.Equals("EnemyBullet")) {
            // Unlike the trap case, the low-health invulnerability is set before the shield grace
            // check.
            if (CPlayerData.Instance.playerHitPoint <= 1)
                unbeatabletime = 2f;
            if (unbeatabletime2 > 0)
                return;
            // The shield only takes bullets that carry InterfaceNonePlayer, and the full bullet
            // atk is shown as digits even when it is larger than the shield.
            if (shiled > 0 && collider.transform.GetComponent<InterfaceNonePlayer>() != null) {
                int total = 0;
                total = collider.transform.GetComponent<InterfaceNonePlayer>().atk;

                GameObject go = Instantiate(shiledefonts);
                go.transform.position = transform.position + Vector3.up * 1.6f;
                for (int i = 1; i < 100000; i *= 10) {
                    if (total / i > 0) {
                        int digit = total / i % 10;

                        go.transform.FindChild(i + "").FindChild(digit + "").gameObject.SetActive(true);
                    }
                }
                unbeatabletime2 = 1;

                shiled -= total;
                uiCamera.transform.FindChild("HUD/Joystick/Canvas/Hpbar/Shiled_Bar").GetComponent<Image>().fillAmount = (float)shiled / (float)fshield;
                if (shiled <= 0) {
                    for (int i = 0; i < CPlayerData.Instance.buff.Count; i++) {
                        if (CPlayerData.Instance.buff[i].buff.Equals("Shiled")) {
                            uiCamera.transform.FindChild("HUD/Joystick/Canvas/Image/Buff").gameObject.SetActive(false);
                            transform.FindChild("Effect/Shiled").gameObject.SetActive(false);
                            CPlayerData.Instance.buff.Remove(CPlayerData.Instance.buff[i]);
                            uiCamera.transform.FindChild("HUD/Joystick/Canvas/Hpbar/Shiled_Bar").GetComponent<Image>().fillAmount = 0;
                        }
                    }
                }
            }

            if (shiled > 0)
                return;

            if (unbeatabletime <= 0) {

                // Bullets without InterfaceNonePlayer deal no hit point damage.
                if (collider.transform.GetComponent<InterfaceNonePlayer>() == null)
                    return;

                if (!hitudio.isPlaying) {
                    hitudio.Play();
                }

                CPlayerData.Instance.vibe();
                Camera.main.GetComponent<Animation>().Play("damaged");

                unbeatabletime = 2f;
                changetime = 0;
                GameObject eff = Instantiate(transform.FindChild("Effect").FindChild("Effect1").gameObject);
                eff.transform.parent = transform;
                eff.transform.localPosition = new Vector3(0, 0, 0);
                eff.SetActive(true);

                delta = 0;

                Vector3 velo = GetComponent<Rigidbody>().velocity;
                velo.x = 0;
                GetComponent<Rigidbody>().velocity = velo;

                int total = 0;
                if (shiled < 0) {
                    total = Mathf.Max(-shiled - armor, 0);
                    CPlayerData.Instance.playerHitPoint -= total;

                    shiled = 0;
                } else {
                    // shiled is 0 here, so this is atk minus armor, floored at 0. Example: atk 12
                    // and armor 5 deal 7.
                    total = collider.transform.GetComponent<InterfaceNonePlayer>().atk - armor + shiled;
                    if (total < 0)
                        total = 0;
                    CPlayerData.Instance.playerHitPoint -= total;
                }
                GameObject go = Instantiate(damagefonts);
                go.transform.position = transform.position + Vector3.up * 1.6f;

                for (int i = 1; i < 100000; i *= 10) {
                    if (total / i > 0) {
                        int digit = total / i % 10;

                        go.transform.FindChild(i + "").FindChild(digit + "").gameObject.SetActive(true);
                    }
                }

                // A bullet named Push also takes control away for 800 ms and launches the player
                // sideways along the bullet's direction and upward.
                if (collider.transform.name.Equals("Push")) {
                    lostcontrolltime = 800;
                    GetComponent<Rigidbody>().AddForce(new Vector2(300 * collider.GetComponent<InterfaceNonePlayer>().direction.x, 500f));
                }

                if (CPlayerData.Instance.playerHitPoint < 1)
                    CPlayerData.Instance.playerHitPoint = 1;
                uiCamera.GetComponent<CUIController>().setPlayerHitPoint();
                // Looping bullets stay active after a hit; others are turned off so they hit only
                // once.
                if (!collider.transform.GetComponent<InterfaceNonePlayer>().isloop)
                    collider.gameObject.SetActive(false);
            }

            // A Catch bullet snaps the player's x to the bullet and sets isnonecontroll, whether
            // or not any damage was applied.
            if (collider.name.Equals("Catch")) {
                transform.position = new Vector3(collider.transform.position.x, transform.position.y, transform.position.z);
                isnonecontroll = true;
            }
        }
    }

    /// <summary>
    /// Hides the player: physics frozen, collider off and every child sprite turned off;
    /// setSpriteOn reverses all three.
    /// </summary>
    public void setSpriteOff() {
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<CapsuleCollider>().enabled = false;
        SpriteRenderer[] sr = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < sr.Length; i++)
            sr[i].enabled = false;
    }

    public void setSpriteOn() {
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<CapsuleCollider>().enabled = true;
        SpriteRenderer[] sr = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < sr.Length; i++)
            sr[i].enabled = true;
    }

    /// <summary>
    /// Switches between water and land. The mask fade is keyed on the current drag, so it plays
    /// only on a real change between land drag 0 and water drag of 10 or more.
    /// </summary>
    public void setSwim(bool b) {
        isswim = b;
        if (b) {
            if (GetComponent<Rigidbody>().drag < 10) {
                Camera.main.GetComponent<Animation>().CrossFade("MaskFadeIn");
            }
            // The clip is swapped only below the Jump state, so a jump or attack in progress keeps
            // its own clip.
            if (playerstate < (int)states.Jump) {
                _animation.Play("Swim");
                _animationstate = _animation["Swim"];
            }
            breath.transform.parent.gameObject.SetActive(true);
            breatheffect.emit = true;
            // FastSwim lowers water drag by its value, truncated to an integer; the last matching
            // buff wins. Example: 5.7 becomes 5, giving drag 15.
            int addspeed = 0;
            for (int i = 0; i < CPlayerData.Instance.buff.Count; i++) {
                if (CPlayerData.Instance.buff[i].buff.Equals("FastSwim")) {
                    addspeed = (int)CPlayerData.Instance.buff[i].value;
                }
            }
            GetComponent<Rigidbody>().drag = 20 - addspeed;
            playerjmp = waterJumpPower;
            isonice = false;
        } else {
            if (GetComponent<Rigidbody>().drag > 10) {
                Camera.main.GetComponent<Animation>().CrossFade("MaskFadeOut");
            }
            if (playerstate < (int)states.Jump) {
                _animation.Play("Idle");
                _animationstate = _animation["Idle"];
                playerstate = (int)CPlayerController.states.Idle;
            }
            breath.transform.parent.gameObject.SetActive(false);
            breatheffect.emit = false;
            // Leaving water refills breath to the full breathtimer, restores land jump power and
            // the stored ice flag, and clears drag.
            breathtime = breathtimer;
            playerjmp = playerJumpPower;
            isonice = tempisonice;
            GetComponent<Rigidbody>().drag = 0;
        }
    }
}
