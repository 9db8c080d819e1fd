/*
 * Singleton that loads every clip under the BGM and SE resource folders into name-keyed
 * dictionaries. It plays them through three AudioSources added to its own object: index 0 for
 * music, 1 for interface effects and 2 for battle effects. Effect methods look a clip up by name
 * and play it as a one-shot after an optional delay, so effects overlap instead of cutting each
 * other off. Music changes fade through a coroutine, and the volume setters write straight to the
 * sources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {
    public static SoundManager instance = null;
    private const string BGM_PATH = "Audio/BGM";
    private const string SE_PATH = "Audio/SE";
    private const string SE_BUTTON = "button";

    private const int BGM_SOURCE = 0;
    private const int SE_SOURCE = 1;
    private const int BATTLE_SOURCE = 2;

    private Dictionary<string, AudioClip> bgmDict;
    private Dictionary<string, AudioClip> seDict;
    private List<AudioSource> audioSources;
    private bool hammerPlaying;
    private Coroutine bgmChange;
    private float? bgmBaseVol;

    private void Awake() {

        //シングルトン処理
        if (instance == null) {
            // The first instance becomes the shared one; a later copy destroys its GameObject.
            instance = this;
        } else if (instance != this) {
            Destroy(gameObject);
        }

        //音源を格納
        object[] bgmObjArray = Resources.LoadAll(BGM_PATH);
        object[] seObjArray = Resources.LoadAll(SE_PATH);

        bgmDict = new Dictionary<string, AudioClip>();
        seDict = new Dictionary<string, AudioClip>();

        foreach (AudioClip clip in bgmObjArray) {
            // Keys are clip names, so a later clip with the same name replaces an earlier one.
            bgmDict[clip.name] = clip;
        }
        foreach (AudioClip clip in seObjArray) {
            seDict[clip.name] = clip;
        }

        //AudioSourceをAddComponent
        audioSources = new List<AudioSource>();
        audioSources.Add(gameObject.AddComponent<AudioSource>());
        audioSources.Add(gameObject.AddComponent<AudioSource>());
        audioSources.Add(gameObject.AddComponent<AudioSource>());
        foreach(AudioSource source in audioSources) {
            // Loop matters only for the music source, because PlayOneShot ignores it.
            source.playOnAwake = false;
            source.loop = true;
        }
        
    }

    public void PlaySE(string name = SE_BUTTON, float delay = 0f) {
        // A missing name is only logged and nothing plays.
        if (!seDict.ContainsKey(name)) {
            print("Missing Audio:" + name);
            return;
        }
        // The dictionary lookup runs inside the coroutine, once the delay ends.
        StartCoroutine(Delay(delay, ()=> {
            audioSources[SE_SOURCE].PlayOneShot(seDict[name]);
        }));
    }

    public void PlayBattle(string name, float delay = 0f) {
        if (!seDict.ContainsKey(name)) {
            print("Missing Audio:" + name);
            return;
        }
        StartCoroutine(Delay(delay, () => {
            audioSources[BATTLE_SOURCE].PlayOneShot(seDict[name]);
        }));
    }

    //フェードイン・アウト
    public void PlayBGM(string bgmName, float fadeRate = 0.1f) {
        // When nothing is playing, the clip starts at once with no fade. A different clip while
        // playing goes through ChangeBGM, and asking for the same clip again does nothing.
        if (!audioSources[BGM_SOURCE].isPlaying) {
            audioSources[BGM_SOURCE].clip = bgmDict[bgmName];
            audioSources[BGM_SOURCE].Play();
        } else if(audioSources[BGM_SOURCE].clip.name != bgmName) {
            //現在かかってる音源と指定した音源が異なる場合
            if (bgmChange != null) StopCoroutine(bgmChange);
            bgmChange = StartCoroutine(ChangeBGM(bgmName));
        }
    }

    IEnumerator ChangeBGM(string nextBgm) {
        //ひとつ前の曲のフェードアウト
        var startTime = Time.time;
        //切り替え中ならその前の音量から
        if (bgmBaseVol == null) bgmBaseVol = audioSources[BGM_SOURCE].volume;
        var baseBGMVol = bgmBaseVol.Value;
        while (true) {
            var spentTime = Time.time - startTime;
            // Mathf.Lerp clamps t to 0..1, and t is elapsed seconds, so the fade-out lasts about
            // one second. Example: a base of 0.8 gives 0.4 after 0.5 s.
            audioSources[BGM_SOURCE].volume = Mathf.Lerp(baseBGMVol, 0f, spentTime);
            if (audioSources[BGM_SOURCE].volume <= 0) {
                break;
            }
            yield return null;
        }

        //フェードイン
        audioSources[BGM_SOURCE].clip = bgmDict[nextBgm];
        audioSources[BGM_SOURCE].Play();
        startTime = Time.time;
        while (true) {
            var spentTime = Time.time - startTime;
            // The same one-second ramp takes the volume back up to the stored level.
            audioSources[BGM_SOURCE].volume = Mathf.Lerp(0f, baseBGMVol, spentTime);
            if (audioSources[BGM_SOURCE].volume >= baseBGMVol) {
                break;
            }
            yield return null;
        }
        // Cleared only after a full fade, so the next change reads the source's volume again.
        bgmBaseVol = null;
    }

    public void StopBGM() {
        audioSources[BGM_SOURCE].Stop();
    }


    public void PlayButtonSE() {
        PlaySE(SE_BUTTON);
    }

    public void PlaySkillSE() {
        PlayBattle("se_maoudamashii_magical14");
    }

    public void PlayAttackSE() {
        List<string> ses = new List<string> { "attack01", "attack02", "attack03" };
        // The clip name is chosen from the list by the Random extension.
        PlayBattle(ses.Random());
    }

    public void PlaySwordSE() {
        List<string> ses = new List<string> { "sword-gesture1", "sword-gesture2", "sword-gesture3"
        , "sen_ka_kiru04", "katana-slash1", "katana-slash2", "katana-slash3", "katana-slash4", "katana-slash5" };
        PlayBattle(ses.Random());
    }

    public void PlayAxeSE() {
        List<string> ses = new List<string> { "sword-slash1", "sword-slash2", "sword-slash3"
        , "sword-slash4", "sword-slash5" };
        PlayBattle(ses.Random());
    }

    public void PlayHamSE() {
        List<string> ses = new List<string> { "punch-high1", "punch-high2", "punch-middle2"
        , "kick-high1", "kick-low1", "kick-middle1" };
        PlayBattle(ses.Random());
    }

    public void PlayHealSE() {
        PlaySE("heal01");
    }

    public void PlayDeadSE() {
        // Plays after a one-second delay.
        PlaySE("dead",1f);
    }

    public void PlayLevelupSE() {
        PlaySE("levelup");
    }

    public void PlayCliticalAttackSE() {
        PlayBattle("se_maoudamashii_battle09");
    }

    public void PlayGuardSE() {
        PlayBattle("se_maoudamashii_retro07");
    }

    public void PlayEvadeSE() {
        PlayBattle("se_maoudamashii_retro18");
    }

    public void PlayTrophySE() {
        PlaySE("se_maoudamashii_system13");
    }

    public void PlayWarningSE() {
        PlaySE("se_maoudamashii_magical27");
    }

    public void PlayHammerSE() {
        // The flag blocks a new sequence until the delayed callback clears it. Repeated calls
        // therefore don't stack the three hammer hits scheduled at 0, 1 and 2 seconds.
        if (!hammerPlaying) {
            hammerPlaying = true;
            PlaySE("hammer");
            PlaySE("hammer", 1f);
            PlaySE("hammer", 2f);
            StartCoroutine(Enhancer.DelayMethod(this, 3f, () => {
                hammerPlaying = false;
            }));
        }
    }

    IEnumerator Delay(float delay, Action action) {
        yield return new WaitForSeconds(delay);
        action.Invoke();
    }

    public void MuteBattle(bool mute) {
        // Affects only battle effects; interface effects and music keep playing.
        audioSources[BATTLE_SOURCE].mute = mute;
    }

    public void SetBGMVolume(float value) {
        audioSources[BGM_SOURCE].volume = value;
    }

    public void SetSEVolume(float value) {
        // Interface and battle effects share one setting; SEVolume reads it back from the
        // interface source.
        audioSources[SE_SOURCE].volume = value;
        audioSources[BATTLE_SOURCE].volume = value;
    }

    //Init
    public void InitVolume(float bgmVol = 1f, float seVol = 1f) {
        audioSources[BGM_SOURCE].volume = bgmVol;
        audioSources[SE_SOURCE].volume = seVol;
        audioSources[BATTLE_SOURCE].volume = seVol;
    }

    public float BGMVolume() {
        return audioSources[BGM_SOURCE].volume;
    }

    public float SEVolume() {
        return audioSources[SE_SOURCE].volume;
    }
}
