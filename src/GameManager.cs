/*
 * Runs one scripted boss encounter as a chain of timed coroutines. Start hides the HP readout and
 * judge and launches Intro; each later stage (three attack phases, two intermissions, Victory)
 * starts the next once its own waits have elapsed. Stages set the judge's Animator flags, change
 * the dialogue and prison-level text, and launch attacks by starting coroutines on the spawner
 * objects. Only timing sets the pace; no stage waits for an attack to finish. DamagePlayer counts
 * HP down to GameOver, which fades to black and loads the GameOver scene, while Victory loads the
 * Victory scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : Singleton<GameManager>
{
    [SerializeField] private SuperTextMesh HPDisplay = default;
    [SerializeField] private VisorBulletSpawner Visor = default;
    [SerializeField] private HomingBulletSpawner Heart = default;
    [SerializeField] private JudgementOrb judgementOrb1 = default;
    [SerializeField] private JudgementOrb judgementOrb2 = default;
    [SerializeField] private GameObject syringe = default;
    [SerializeField] private BulletFlower bulletFlowerLeft = default;
    [SerializeField] private BulletFlower bulletFlowerRight = default;
    [SerializeField] private SuperTextMesh prisonLevelDisplay = default;
    [SerializeField] private SuperTextMesh dialogue = default;
    [SerializeField] private GameObject cyberJudge = default;
    /// <summary>
    /// Charge pieces for the Intro verdict: a prefix and a suffix are joined with a space, or one
    /// customCharge entry is used whole; any array drawn from must be non-empty or indexing throws.
    /// </summary>
    [SerializeField] private string[] chargePrefix = default;
    [SerializeField] private string[] chargeSuffix = default;
    [SerializeField] private string[] customCharge = default;
    [SerializeField] private Material pixelArt = default;
    [SerializeField] private Material psychedelic = default;
    [SerializeField] private AudioClip endSound = default;
    [SerializeField] private AudioClip helmetBreakSound = default;
    /// <summary>
    /// Set by the first GameOver call, so the game-over sequence starts only once and later hits no
    /// longer change HP.
    /// </summary>
    private bool gameOvering;
    /// <summary>
    /// Starting hit points; the third DamagePlayer call brings HP to 0 and ends the run.
    /// </summary>
    private int HP = 3;
    void Start()
    {
        // The HP readout stays hidden until the end of Intro, and the judge appears only after the
        // player has moved.
        HPDisplay.gameObject.SetActive(false);
        cyberJudge.SetActive(false);
        StartCoroutine(Intro());
    }
    void Update()
    {

    }
    /// <summary>
    /// Decrements HP and refreshes the readout, e.g. 3 becomes "HP: 2"; at 0 or below it calls
    /// GameOver.
    /// </summary>
    public void DamagePlayer()
    {
        if (gameOvering)
            return;
        HP--;
        HPDisplay.text = "HP: " + HP;
        if (HP <= 0)
            GameOver();
    }
    /// <summary>
    /// Can also be called directly, bypassing HP; calls after the first do nothing.
    /// </summary>
    public void GameOver()
    {
        if (!gameOvering)
        {
            gameOvering = true;
            StartCoroutine(GameOverSequence());
        }
    }
    /// <summary>
    /// Stops the music, shows the black cover, hides the cell sprite and level text, recolors the
    /// HP text, then loads the GameOver scene 2 seconds later.
    /// </summary>
    IEnumerator GameOverSequence()
    {
        // GameObject.Find returns only active objects. "Music" and "FillBlackScreen" must be active
        // here, or GetComponent is called on null and throws. "JailCell" is already hidden once
        // Victory has begun.
        GameObject.Find("Music").GetComponent<AudioSource>().Stop();
        GameObject.Find("FillBlackScreen").GetComponent<SpriteRenderer>().enabled = true;
        GameObject jailCell = GameObject.Find("JailCell");
        if (jailCell != null)
            jailCell.GetComponent<SpriteRenderer>().enabled = false;
        prisonLevelDisplay.enabled = false;
        HPDisplay.color = new Color(0.3254902f, 0.02745098f, 0.1803922f, 1.0f);
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("GameOver");
    }
    /// <summary>
    /// Presents the verdict before the fight: about 24 seconds of fixed waits plus however long the
    /// player takes to start moving.
    /// </summary>
    IEnumerator Intro()
    {
        yield return new WaitForSeconds(4);
        // Polls once per frame until the Player's distanceMoved reaches 3.5; "Player" must exist
        // and carry UndertaleHeartTest or this throws.
        while (GameObject.Find("Player").GetComponent<UndertaleHeartTest>().distanceMoved < 3.5f)
            yield return null;
        GameObject.Find("Music").GetComponent<AudioSource>().Play();
        cyberJudge.SetActive(true);
        yield return new WaitForSeconds(6);
        dialogue.gameObject.SetActive(true);
        string charge = string.Empty;
        // Random.value above 0.9 picks a custom charge, roughly one run in ten; otherwise a prefix
        // and a suffix are combined.
        if (Random.value > 0.9f)
        {
            // Integer Random.Range excludes its upper bound, so the index stays inside the array.
            charge = customCharge[Random.Range(0, customCharge.Length)];
        }
        else
        {
            charge = chargePrefix[Random.Range(0, chargePrefix.Length)];
            charge += " ";
            charge += chargeSuffix[Random.Range(0, chargeSuffix.Length)];
        }
        // Random.value spans 0 to 1 inclusive, so the prisoner number runs from 0 to 1000; the
        // <d=…> tags are passed through as SuperTextMesh markup.
        dialogue.text = "Prisoner GIRL" + (int)(Random.value * 1000) + ". <d=8>You have been found guilty of\n" + charge + ".";
        cyberJudge.GetComponent<Animator>().SetBool("Talking", true);
        yield return new WaitForSeconds(3);
        cyberJudge.GetComponent<Animator>().SetBool("Talking", false);
        yield return new WaitForSeconds(2);
        cyberJudge.GetComponent<Animator>().SetBool("Talking", true);
        dialogue.text = "I sentence you to<d=16>\nMAXIMUM DEATH.";
        yield return new WaitForSeconds(2);
        cyberJudge.GetComponent<Animator>().SetBool("Talking", false);
        yield return new WaitForSeconds(1);
        prisonLevelDisplay.text = "PRISON: SUPERMAX";
        yield return new WaitForSeconds(2);
        dialogue.gameObject.SetActive(false);
        yield return new WaitForSeconds(2);
        HPDisplay.gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        // Attacks begin 2 seconds after the HP readout appears.
        StartCoroutine(AttackSequence1());
    }
    /// <summary>
    /// First phase, 37.5 seconds plus one frame: the visor attack, then the heart's homing attack
    /// 18 seconds in, with Smile set between them.
    /// </summary>
    IEnumerator AttackSequence1()
    {
        // The attack runs as a coroutine on the spawner itself, so it belongs to that object and
        // continues independently of this chain.
        Visor.StartCoroutine(Visor.AttackSequence());
        yield return new WaitForSeconds(16);
        cyberJudge.GetComponent<Animator>().SetBool("Smile", true);
        yield return new WaitForSeconds(2);
        Heart.StartCoroutine(Heart.AttackSequence());
        yield return new WaitForSeconds(15.5f);
        cyberJudge.GetComponent<Animator>().SetBool("Smile", false);
        yield return new WaitForSeconds(4);
        yield return null;
        StartCoroutine(Intermission1());
    }
    /// <summary>
    /// Nine-second speech between phases; Talking is cleared only after the dialogue closes.
    /// </summary>
    IEnumerator Intermission1()
    {
        dialogue.gameObject.SetActive(true);
        cyberJudge.GetComponent<Animator>().SetBool("Talking", true);
        dialogue.text = "Prisoner, I am holding you in contempt of the court!";
        yield return new WaitForSeconds(4);
        dialogue.text = "The sentence:<d=16>\nMAXIMUM DEATH.";
        yield return new WaitForSeconds(3);
        dialogue.gameObject.SetActive(false);
        cyberJudge.GetComponent<Animator>().SetBool("Talking", false);
        yield return new WaitForSeconds(2);
        StartCoroutine(AttackSequence2());
    }
    /// <summary>
    /// Second phase, 34 seconds: the two orbs are activated, then a small visor attack, then the
    /// syringe object appears.
    /// </summary>
    IEnumerator AttackSequence2()
    {
        prisonLevelDisplay.text = "PRISON: HYPERMAX";
        cyberJudge.GetComponent<Animator>().SetBool("Snark", true);
        yield return new WaitForSeconds(3);
        // The orbs are only activated here; no orb coroutine is started in this phase.
        judgementOrb1.gameObject.SetActive(true);
        judgementOrb2.gameObject.SetActive(true);
        yield return new WaitForSeconds(8);
        cyberJudge.GetComponent<Animator>().SetBool("Snark", false);
        Visor.StartCoroutine(Visor.AttackSequenceSmall());
        yield return new WaitForSeconds(12);
        cyberJudge.GetComponent<Animator>().SetBool("Laugh", true);
        yield return new WaitForSeconds(2);
        syringe.SetActive(true);
        yield return new WaitForSeconds(6);
        cyberJudge.GetComponent<Animator>().SetBool("Laugh", false);
        yield return new WaitForSeconds(3);
        // The next stage is started before the syringe is destroyed, within the same frame.
        StartCoroutine(Intermission2());
        Destroy(syringe);
        yield return null;
    }
    /// <summary>
    /// Mmm stays set into the last phase and is cleared 18 seconds into it.
    /// </summary>
    IEnumerator Intermission2()
    {
        dialogue.gameObject.SetActive(true);
        cyberJudge.GetComponent<Animator>().SetBool("Talking", true);
        dialogue.text = "P-Prisoner!\nYou're perverting the course of justice!";
        yield return new WaitForSeconds(4);
        dialogue.text = "Accept my judgement!";
        yield return new WaitForSeconds(3);
        dialogue.gameObject.SetActive(false);
        cyberJudge.GetComponent<Animator>().SetBool("Talking", false);
        cyberJudge.GetComponent<Animator>().SetBool("Mmm", true);
        yield return new WaitForSeconds(2);
        StartCoroutine(AttackSequence3());
    }
    /// <summary>
    /// Final phase, 42 seconds: staggered small attacks from the heart, the visor and each orb,
    /// then the two bullet flowers with a "GUILTY!" line between them.
    /// </summary>
    IEnumerator AttackSequence3()
    {
        prisonLevelDisplay.text = "PRISON: CLIMAX";
        yield return new WaitForSeconds(2);
        Heart.StartCoroutine(Heart.AttackSequenceSmall());
        yield return new WaitForSeconds(3);
        Visor.StartCoroutine(Visor.AttackSequenceSmall());
        yield return new WaitForSeconds(3);
        judgementOrb1.StartCoroutine(judgementOrb1.AttackSequenceSmall());
        yield return new WaitForSeconds(3);
        judgementOrb2.StartCoroutine(judgementOrb2.AttackSequenceSmall());
        yield return new WaitForSeconds(1);
        Heart.StartCoroutine(Heart.AttackSequenceSmall());
        yield return new WaitForSeconds(6);
        cyberJudge.GetComponent<Animator>().SetBool("Mmm", false);
        yield return new WaitForSeconds(8);
        // Laugh is set and cleared within the same frame, so after this block only Mmm remains
        // set.
        cyberJudge.GetComponent<Animator>().SetBool("Laugh", true);
        bulletFlowerLeft.StartCoroutine(bulletFlowerLeft.AttackSequence());
        dialogue.gameObject.SetActive(true);
        dialogue.text = "GUILTY!\nGUILTY!\nGUILTY!";
        cyberJudge.GetComponent<Animator>().SetBool("Laugh", false);
        cyberJudge.GetComponent<Animator>().SetBool("Mmm", true);
        yield return new WaitForSeconds(3);
        dialogue.gameObject.SetActive(false);
        yield return new WaitForSeconds(4);
        bulletFlowerLeft.StartCoroutine(bulletFlowerRight.AttackSequence());
        yield return new WaitForSeconds(9);
        StartCoroutine(Victory());
        yield return null;
    }
    /// <summary>
    /// Clears the arena, briefly gives the judge the psychedelic material with the end sound, fires
    /// Climax and the helmet-break sound, then loads the Victory scene after the closing line, 16.7
    /// seconds in all.
    /// </summary>
    IEnumerator Victory()
    {
        GameObject.Find("JailCell").SetActive(false);
        prisonLevelDisplay.enabled = false;
        HPDisplay.enabled = false;
        yield return new WaitForSeconds(1);
        GameObject.Find("Music").GetComponent<AudioSource>().Stop();
        cyberJudge.GetComponent<SpriteRenderer>().material = psychedelic;
        judgementOrb1.gameObject.SetActive(false);
        judgementOrb2.gameObject.SetActive(false);
        // PlayClipAtPoint plays through a temporary source at the world origin, so this clip does
        // not depend on the stopped Music source.
        AudioSource.PlayClipAtPoint(endSound, Vector3.zero);
        yield return new WaitForSeconds(1);
        cyberJudge.GetComponent<SpriteRenderer>().material = pixelArt;
        cyberJudge.GetComponent<Animator>().SetTrigger("Climax");
        yield return new WaitForSeconds(2.7f);
        AudioSource.PlayClipAtPoint(helmetBreakSound, Vector3.zero);
        yield return new WaitForSeconds(5);
        cyberJudge.GetComponent<Animator>().SetBool("Talking", true);
        dialogue.gameObject.SetActive(true);
        dialogue.text = "I-I have reviewed your case... <d=30>your sentence is reduced to... <d=30>life in...";
        yield return new WaitForSeconds(7);
        cyberJudge.GetComponent<Animator>().SetBool("Talking", false);
        SceneManager.LoadScene("Victory");
    }
}
