using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Level 1's props from x 10 to 25: help box, printer, secretary, fan switch with its fan, a
        /// fan already running, the hazard to hit back, and the GoGo prompt.
        /// </summary>
        private static void Level1Props()
        {
            GameObject help = Build.Obj("HelpTextbox").At(10f, 0f, 0f);
            // Each box here is centred at half its height (4 gives 2), so it rises from the
            // object's base instead of sinking half below it.
            help.Box(1f, 4f, 11f, true).center = new Vector3(0f, 2f, 0f);
            AnimationClip helpClip = Build.Clip("help_popup", 3f);
            // One clip instance goes both into the animator and into HelpClip, so the component
            // names a state the animator actually holds.
            help.Add<HelpTextbox>(("AnimatorComponent", help.Anim(Build.Clip("help_hidden", 1f).Looping(), helpClip)), ("HelpClip", helpClip));

            GameObject printer = Build.Obj("Printer").At(13f, 0f, 3f);
            printer.Box(1.5f, 2f, 1.5f, true).center = new Vector3(0f, 1f, 0f);
            for (int i = 0; i < 9; i++)
            {
                Build.Obj("Printer Piece " + i, printer.transform).AddComponent<SpriteRenderer>();
            }
            AnimationClip printerWarning = Build.Clip("printer_warning", 0.3f);
            // DestroyThePrinter sits at the clip's full length (1 s), so it runs only once the
            // reaction has played out.
            AnimationClip printerReact = Build.Clip("printer_react", 1f, (0f, "PlayDestroySound"), (1f, "DestroyThePrinter"));
            printer.Add<Printer>(("MaxHP", 7),
                ("ParentAnimator", printer.Anim(Build.Clip("printer_idle", 1f).Looping(), printerWarning, printerReact)),
                ("WarningClip", printerWarning), ("ReactClip", printerReact),
                ("ParentAudioSource", printer.Audio(Build.Sound("printer_warning", 0.3f))),
                ("AudioClipDestroyObject", Build.Sound("printer_break", 1f)));

            GameObject secretary = Build.Obj("Secretary").At(16f, 0f, -3f);
            secretary.Box(1f, 2f, 1f, true).center = new Vector3(0f, 1f, 0f);
            // The slap reaches the side she faces (left until she turns).
            GameObject slap = Build.Obj("SecretarySlap", secretary.transform, "SecretarySlap").At(-1f, 1f, 0f).Inactive();
            slap.Box(2f, 2f, 1.5f, true);
            AnimationClip secretaryWarning = Build.Clip("secretary_warning", 0.5f);
            // The path must stay the slap child's name: curves find their target by path under the
            // secretary, and a path that finds nothing drives nothing.
            AnimationClip secretaryReact = Build.Clip("secretary_slap", 0.8f).Switches("SecretarySlap", 0.2f, 0.5f);
            secretary.Add<Secretary>(("MaxHP", 3),
                ("ParentAnimator", secretary.Anim(Build.Clip("secretary_typing", 1f).Looping(), secretaryWarning, secretaryReact)),
                ("WarningClip", secretaryWarning), ("ReactClip", secretaryReact),
                ("ParentAudioSource", secretary.Audio(Build.Sound("secretary_hey", 0.5f))),
                ("AudioClipDestroyObject", Build.Sound("secretary_slap", 0.5f)));

            // Built before the switch, which needs this fan as its ReactedFan.
            Fan fan = HangingFan("Fan", 20f, 2f, 3f);
            GameObject fanSwitch = Build.Obj("FanSwitch").At(18f, 0f, 4f);
            fanSwitch.Box(0.6f, 2f, 0.6f, true).center = new Vector3(0f, 1f, 0f);
            fanSwitch.Add<FanSwitch>(("MaxHP", 1), ("ReactedFan", fan),
                ("ParentAudioSource", fanSwitch.Audio()), ("AudioClipDestroyObject", Build.Sound("switch_click", 0.2f)));
            // A second hanging fan, separate from the switch's one, at x 24 with an 8 s duration
            // instead of 3.
            Build.Obj("TriggerFan").Add<TriggerFan>(("theFan", HangingFan("Running Fan", 24f, -3f, 8f)));

            GameObject hazard = Build.Obj("Hazard Trashcan", null, null, "ScenarioHazzard").At(23f, 0.5f, 0f);
            hazard.Box(0.8f, 1f, 0.8f, true);
            hazard.Add<Attack>(("AttackDamage", 10), ("AttackType", Helper.AttackType.Melee), ("TargetStunDuration", 0.5f));
            hazard.AddComponent<SpriteRenderer>();
            hazard.Add<ProyectileScript>(("ProyectileSpeed", 10f));

            // The prompt plays on "Screen UI" (the stage's HUD when it has one).
            GameObject screen = GameObject.Find("Screen UI") ?? Build.Obj("Screen UI");
            AnimationClip goGo = Build.Clip("gogo_prompt", 1.5f);
            // Only a screen without an Animator gets a new one; an existing Animator is kept and
            // given the prompt clip, so the HUD keeps its own states.
            if (screen.GetComponent<Animator>() == null)
            {
                screen.Anim(Build.Clip("screen_idle", 1f).Looping(), goGo);
            }
            else
            {
                EnemyPrefabs.AddClips(screen, goGo);
            }
            GameObject prompt = Build.Obj("GoGo Prompt", screen.transform);
            prompt.Audio();
            prompt.Add<GoGoUIScript>(("GoGoClip", goGo), ("WaitTime", 3f), ("GoGoAudioClip", Build.Sound("gogo_voice", 1f)));
        }

        /// <summary>
        /// A fan hanging from the ceiling (its holder is what DestroyFan removes).
        /// </summary>
        private static Fan HangingFan(string pName, float x, float z, float pDuration)
        {
            GameObject holder = Build.Obj(pName + " Holder").At(x, 4f, z);
            GameObject fan = Build.Obj(pName, holder.transform);
            // Kinematic, so gravity and collisions leave it hanging from its holder.
            fan.AddComponent<Rigidbody>().isKinematic = true;
            fan.Box(1f, 0.5f, 1f);
            AnimationClip running = Build.Clip("fan_running", 0.5f).Looping();
            AnimationClip falling = Build.Clip("fan_falling", 0.5f).Looping();
            // DestroyFan sits at the clip's end (0.8 s), after FanSFX at 0.
            AnimationClip exploding = Build.Clip("fan_exploding", 0.8f, (0f, "FanSFX"), (0.8f, "DestroyFan"));
            fan.Anim(Build.Clip("fan_still", 1f).Looping(), running, falling, exploding);
            return fan.Add<Fan>(("RunningFanClip", running), ("FallingFanClip", falling), ("ExplodingFanClip", exploding),
                ("ExplosionClip", Build.Sound("fan_explosion", 1f)), ("FanAudio", fan.Audio()),
                ("FanSpeedIncrease", 0.01f), ("Duration", pDuration), ("FanIsActive", false));
        }
    }
}
