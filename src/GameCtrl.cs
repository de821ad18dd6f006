/*
 * Runs a charge-and-drag sequence. The player holds the current button until its slider fills,
 * then drags the detached sprite onto the origin object, which moves play on to the next button.
 * After the last button a countdown and the tornado start. Touch or mouse input reaches
 * OnTouchDown, OnTouch and OnTouchUp through Update, and these share currentIndex, percentage,
 * isCharging and isCharged with the SliderValueCoroutine and ActionButtonSlerpToOrigin coroutines.
 * Entries in buttons and sliders are paired by index, so Awake must fill both before ResetGame
 * runs. Timed play also starts LoweringSun, which eases the sun toward targets that drop with each
 * delivered element.
 */
using UnityEngine;
using System.Collections;

public class GameCtrl : MonoBehaviour {

    public  UIPanel         panelButtons;
    public  UIPanel         panelActionSprite;
    public  UILabel         labelTime;
    public  GameObject      bkgTime;
    public  GameObject      tweenResult;
    public  Camera          NGUICam;
    public  Origin          origin;
    public  Tornado         tornado;
    public  Light           sun;
    public  Color           stormSunColor;

	public AudioClip		wrongPlaceClip;
	public AudioClip		chargedClip;
	public AudioClip		repairMagicClip;
	public string[]     	clipEffect;

    public  ParticleSystem  Indicator;
    public  ParticleSystem  magicParticle;
    
    private ButtonController[] buttons;
    private UISlider[]      sliders;
    private int             currentIndex;

    private bool            isCoroutineRunning;
    private bool            isCharging;
    private bool            isCharged;
    private float           percentage;

    private Transform       actionButton;
    private Vector3         originActionButton;
    private Vector3         resolutionOffset;
    public  Vector3         touchOffset;

    public  int             timeLimit = 60;
    private int             timer;
    private bool            stopCountDown;

    public  Color           normal;
    public  Color           highLight;

    private int             oldIndex;
    private GameObject      highLighted;

    public  float           timeToDissolve = 1.5f;
    private bool            isLoweringSun;
    private float           endSunIntensity;
    private Color           endSunColor;

    private UITweener       tweenButton;

    private void Awake()
    {
        // Integer division happens before the cast, so a 1080x1920 screen gives (540, 960, 1).
        // OnTouch subtracts this from a screen position to measure it from the screen centre,
        // which also shifts z by -1 before touchOffset is added.
        resolutionOffset = new Vector3((float)(Screen.width / 2), (float)(Screen.height / 2), 1);

        origin.GetComponent<Renderer>().material.color = normal;

        if (panelButtons != null)
        {
            // Both arrays are collected in hierarchy order, including inactive children, and every
            // method indexes them together by currentIndex. The panel therefore needs at least as
            // many sliders as buttons.
            buttons = panelButtons.GetComponentsInChildren<ButtonController>(true);
            sliders = panelButtons.GetComponentsInChildren<UISlider>(true);
            // The first child's tween plays forward on each game start and each delivered element,
            // and plays backward after the last one.
            tweenButton = panelButtons.transform.GetChild(0).GetComponent<UITweener>();
        }
        else
        {
            Debug.LogError(" PanelButtons missing! Check GameCtrl script in the inspector");
        }
    }

	/// <summary>
	/// Waits one frame, then hides the Android progress dialog that LoaderTrackableEventHandler
	/// shows before it loads a scene.
	/// </summary>
	IEnumerator Start () {
		yield return null;

		Prime31.EtceteraAndroid.hideProgressDialog();
	}
	
    /// <summary>
    /// Returns play to step 0: only the first button's collider is enabled, every slider is emptied
    /// and turned white, and the other buttons are recoloured through UpdateColor(false, true).
    /// Indexing element 0 needs Awake to have found at least one button and one slider.
    /// </summary>
    void ResetGame()
    {
        stopCountDown       = false;

        isCoroutineRunning  = false;
        isCharging          = false;
        isCharged           = false;

        currentIndex        = 0;
        percentage          = 0;
        
        tornado.Reset();

        origin.Reset();
        origin.GetComponent<Renderer>().material.color = normal;
        
        buttons[0].GetComponent<Collider>().enabled = true;
        sliders[0].value = 0.0f;
        sliders[0].foregroundWidget.color = Color.white;

        for(int i = 1; i < buttons.Length; i++)
        {
            buttons[i].GetComponent<Collider>().enabled = false;
            buttons[i].UpdateColor(false, true);

            sliders[i].foregroundWidget.color = Color.white;
            sliders[i].value = 0.0f;
        }

        // Restores the timer label to its tweens' start values, so the next countdown begins from
        // the starting scale and colour.
        labelTime.transform.localScale  = labelTime.GetComponent<TweenScale>().from;
        labelTime.color                 = labelTime.GetComponent<TweenColor>().from;

        labelTime.gameObject.SetActive(false);
        bkgTime.SetActive(false);
    }
    
    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Disabling the sender's collider stops the play button from being pressed twice. Unlike
    /// OnPlayTimed, this shows panelButtons and starts neither the city audio nor the sun lowering.
    /// </summary>
    void OnPlayFree(GameObject sender)
    {
        sender.GetComponent<Collider>().enabled = false;

        ResetGame();
        panelButtons.gameObject.SetActive(true);

        tweenButton.Play(true);
    }
    
    void OnPlayTimed(GameObject sender)
    {
        sender.GetComponent<Collider>().enabled = false;

		AudioLogic.Play("City", 3.0f, true);
		
        ResetGame();
        tweenButton.Play(true);

        // Uses the sun's current values as the first targets, so LoweringSun begins with no
        // visible change. UpdateNextButtonStatus then lowers the intensity target and swaps the
        // colour target.
        endSunIntensity = sun.intensity;
        endSunColor     = sun.color;

        isLoweringSun = true;

        StartCoroutine(LoweringSun());
    }

    /// <summary>
    /// The count is decremented before it is displayed, so with t = 60 the label first shows 59 and
    /// the loop waits 60 times for one second each. At 10 the label's tweens and sound start. Only
    /// reaching zero calls YouLose; setting stopCountDown leaves the loop quietly.
    /// </summary>
    IEnumerator CountDown(int t)
    {
        timer = t;

        TweenScale  tweenScale  = labelTime.gameObject.GetComponent<TweenScale>();
        TweenColor  tweenColor  = labelTime.gameObject.GetComponent<TweenColor>();

        while (timer > 0 && !stopCountDown)
        {
            timer--;
            labelTime.text = timer.ToString();
			
            if (timer == 10)
            {
                tweenColor.enabled  = true;
                tweenScale.enabled  = true;
				labelTime.GetComponent<AudioSource>().Play();
            }
			
            yield return new WaitForSeconds(1.0f);
        }

        tweenColor.enabled  = false;
        tweenScale.enabled  = false;

        if (!stopCountDown)
        {
            YouLose();
        }
    }

    // INPUT
    void Update()
    {
        // Every touch is handled each frame. Any phase other than Began or Ended, such as Moved,
        // Stationary or Canceled, counts as a continued hold. The mouse branch acts as a single
        // touch when no touches are present.
        if (Input.touchCount > 0)
        {
            foreach (Touch t in Input.touches)
            {
                if (t.phase == TouchPhase.Began)
                {
                    OnTouchDown(t.position);
                }
                else if (t.phase == TouchPhase.Ended)
                {
                    OnTouchUp(t.position);
                }
                else
                {
                    OnTouch(t.position);
                }
            }
        }

        else if (Input.touchCount == 0)
        {
            if (Input.GetMouseButtonDown(0))
            {
                OnTouchDown(Input.mousePosition);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                OnTouchUp(Input.mousePosition);
            }
            else if (Input.GetMouseButton(0))
            {
                OnTouch(Input.mousePosition);
            }
        }
    }

    /// <summary>
    /// The raycast goes through the UI camera, and only a hit on the current button starts
    /// charging. percentage is reset only when no slider coroutine is running, so a coroutine that
    /// is still draining keeps its value.
    /// </summary>
    void OnTouchDown(Vector3 touch)
    {
        Ray ray = NGUICam.ScreenPointToRay(touch); 

        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
            if (hit.collider.transform == buttons[currentIndex].transform)
            {
                if (!isCoroutineRunning)
                {
                    percentage = 0.0f;
                    StartCoroutine(SliderValueCoroutine());
                }
                isCharging = true;
            }
            else
            {
                isCharging = false;
            }
        }
        else
        {
            isCharging = false;
        }

        // Every press clears isCharged, so a charge is used up by the release that follows it.
        isCharged = false;
    }

    /// <summary>
    /// Does anything only after a full charge. It raycasts through the main camera into the 3D
    /// scene. A drop on origin slides the sprite home, advances the game and returns early. Any
    /// other drop restarts the drain through ResetStatusCharge and slides the sprite home. Because
    /// isCharged is cleared on that path, the slide plays the wrong-place sound and re-enables the
    /// button.
    /// </summary>
    void OnTouchUp(Vector3 touch)
    {
        isCharging = false;

        if (isCharged)
        {
            Ray ray = Camera.main.ScreenPointToRay(touch); 

            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                if (hit.collider.transform == origin.transform)
                {
                    StartCoroutine(ActionButtonSlerpToOrigin());
                    StartCoroutine(AddElementTornado());

                    origin.GetComponent<Renderer>().material.color = normal;
                    return;
                }
                else
                {
                    Debug.Log("Drop the button on the WRONG place!!! Restore current Button to initial state!!! ");
                    
                    if(origin.GetComponent<Renderer>() != null)
                    {
                        origin.GetComponent<Renderer>().material.color = normal;
                        highLighted = null;
                    }


                    ResetStatusCharge();
                }
            }
            else
            {
                Debug.Log("ERROR");
                ResetStatusCharge();
            }

            if(currentIndex < buttons.Length)
            {
                StartCoroutine(ActionButtonSlerpToOrigin());
            }
        }
    }

    /// <summary>
    /// Before the charge completes, holding over the current button adds 0.8 per second, so an
    /// empty slider reaches the 0.96 threshold in about 1.2 s. After the charge completes, origin
    /// is highlighted under the pointer and the sprite follows it. For example, a touch at (700,
    /// 1000) on a 1080x1920 screen places the sprite at (160, 40, -1) plus touchOffset.
    /// </summary>
    void OnTouch(Vector3 touch)
    {
        if (!isCharged)
        {
            Ray ray = NGUICam.ScreenPointToRay(touch);

            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                if (hit.collider.transform == buttons[currentIndex].transform && !isCharged)
                {
                    isCharging = true;
                    percentage += Time.deltaTime * 0.8f;
                }
                else
                {
                    isCharging = false;
                }
            }
            else
            {
                isCharging = false;
            }
        }
        else
        {
            Ray ray = Camera.main.ScreenPointToRay(touch);

            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                if (hit.collider.transform == origin.transform)
                {
                    origin.GetComponent<Renderer>().material.color = highLight;
                    highLighted = origin.gameObject;
                }
                else
                {
                    origin.GetComponent<Renderer>().material.color = normal;
                }
            }
            else
            {
                if (highLighted != null)
                {
                    origin.GetComponent<Renderer>().material.color = normal;
                    highLighted = null;
                }
            }

            actionButton.localPosition = touch - resolutionOffset + touchOffset;
        }
    }

    /// <summary>
    /// This is the only place that sets isCharged. It copies percentage to the current slider every
    /// frame, drains it at 1 per second while the button is not held, and once the value reaches
    /// 0.96 snaps the slider to full and greys it. isCoroutineRunning lets OnTouchDown avoid
    /// starting a second copy.
    /// </summary>
    IEnumerator SliderValueCoroutine()
    {
        isCoroutineRunning = true;
        Debug.Log("StartCoroutine SliderValueCoroutine!");
        
        while (percentage < 0.96f)
        {
            if (percentage > 0.0f && !isCharging)
            {
                percentage -= Time.deltaTime;
            }

            sliders[currentIndex].value = percentage;

            yield return null;
        }

        sliders[currentIndex].value = 1.0f;
        sliders[currentIndex].foregroundWidget.color = new Color(0.5f, 0.5f, 0.5f, 50.0f);

        isCharged   = true;
        isCharging  = false;
        
        // feedback: sound charge
        OnChargeEnd();

        isCoroutineRunning  = false;
    }

    /// <summary>
    /// Disabling the collider stops further raycasts from hitting the charged button. Children
    /// tagged ActionSprite are moved under panelActionSprite so they can be dragged, and their
    /// local position is kept as the slide-back target; if several are tagged, the last one wins.
    /// </summary>
    void OnChargeEnd()
    {
        buttons[currentIndex].GetComponent<Collider>().enabled = false;
        buttons[currentIndex].UpdateColor(true, true);
        
        Transform[] childBtn = (buttons[currentIndex].GetComponentsInChildren<Transform>());

        for (int i = 0; i < childBtn.Length; i++)
        {
            if (childBtn[i].tag == "ActionSprite")
            {
                originActionButton = childBtn[i].localPosition;
                actionButton = childBtn[i];

                actionButton.parent = panelActionSprite.transform;
            }
        }

        // Enable Feedback Particles        
        Indicator.gameObject.SetActive(true);
        Indicator.transform.position = buttons[currentIndex].transform.position;
        Indicator.Play(true);

		// The sound plays on the main camera's source unless that source is busy, and then on the
		// UI camera's source. The same pattern appears below.
		if (!Camera.main.GetComponent<AudioSource>().isPlaying) {
			Camera.main.GetComponent<AudioSource>().PlayOneShot(chargedClip);
		}
		else {
			NGUICam.GetComponent<AudioSource>().PlayOneShot(chargedClip);
		}
    }

    void ResetStatusCharge()
    {
        isCharged   = false;
        isCharging  = false;
        // Starting just under the 0.96 threshold while not charging makes the slider drain visibly
        // from nearly full. At 1 per second it empties in about a second.
        percentage  = 0.95f;

        sliders[currentIndex].foregroundWidget.color = Color.white;

        if (isCoroutineRunning)
            StopCoroutine("SliderValueCoroutine");

        StartCoroutine(SliderValueCoroutine());
    }

    /// <summary>
    /// Reparenting first makes the lerp run in the button's local space toward the stored position.
    /// This happens before the coroutine's first yield, so it uses the button of the step the drop
    /// was made on, because AddElementTornado advances currentIndex only 0.2 s later.
    /// </summary>
    IEnumerator ActionButtonSlerpToOrigin()
    {
        actionButton.parent = buttons[currentIndex].transform;

        if (!isCharged)
        {
			if (!Camera.main.GetComponent<AudioSource>().isPlaying) {
				Camera.main.GetComponent<AudioSource>().PlayOneShot(wrongPlaceClip);
			}
			else {
				NGUICam.GetComponent<AudioSource>().PlayOneShot(wrongPlaceClip);
			}
		}
        

        while (actionButton.localPosition != originActionButton)
        {
            // Each frame closes about deltaTime*17 of the remaining gap, roughly 28% at 60 fps.
            // Unity's Vector3 inequality uses a small tolerance, so the loop ends once the sprite
            // is close enough.
            actionButton.localPosition = Vector3.Lerp(actionButton.localPosition, originActionButton, Time.deltaTime * 17);
            yield return null;
        }

        if (!isCharged)
        {
            buttons[currentIndex].GetComponent<Collider>().enabled = true;
            buttons[currentIndex].UpdateColor(true, true);
        }
        
        actionButton = null;
        originActionButton = Vector3.zero;
    }

    /// <summary>
    /// The 0.2 s wait lets ActionButtonSlerpToOrigin take its parent from the current button before
    /// currentIndex moves on.
    /// </summary>
    IEnumerator AddElementTornado()
    {
        // MagicParticle gameObject switch on / off        
        magicParticle.gameObject.SetActive(true);
        magicParticle.transform.position = origin.transform.position;
        magicParticle.Play(true);
        
        tweenButton.Play(true);

		if (!Camera.main.GetComponent<AudioSource>().isPlaying) {
			Camera.main.GetComponent<AudioSource>().PlayOneShot(repairMagicClip);
		}
		else {
			NGUICam.GetComponent<AudioSource>().PlayOneShot(repairMagicClip);
		}

        yield return new WaitForSeconds(0.2f);

        UpdateNextButtonStatus();
    }
    
    /// <summary>
    /// Advances in the same frame and does not play tweenButton.
    /// </summary>
    void AddElementTornado(float timeDissolve)
    {
        // MagicParticle gameObject switch on / off        
        magicParticle.gameObject.SetActive(true);
        magicParticle.transform.position = origin.transform.position;
        magicParticle.Play(true);
		
		if (!Camera.main.GetComponent<AudioSource>().isPlaying) {
			Camera.main.GetComponent<AudioSource>().PlayOneShot(repairMagicClip);
		}
		else {
			NGUICam.GetComponent<AudioSource>().PlayOneShot(repairMagicClip);
		}

        UpdateNextButtonStatus();
    }

	/// <summary>
	/// origin receives the new index, while the tornado receives the index of the step just
	/// completed. clipEffect is indexed by the completed step, so it needs one entry for each
	/// button.
	/// </summary>
	void UpdateNextButtonStatus()
	{
		currentIndex++;
			
		origin.NextLevel(currentIndex);
		tornado.AddTornadoElements(currentIndex - 1);

		// If not last button, enable next button
		if (currentIndex < buttons.Length)
		{
			Debug.Log("Drop the button on the right Object!!! Enable Next Button!!! ");
			buttons[currentIndex].GetComponent<Collider>().enabled = true;
			buttons[currentIndex].UpdateColor(true, true);
			
			endSunColor = stormSunColor;

			AudioLogic.Play(clipEffect[currentIndex-1], 0f, false);
		}
		// IS Last Button, Start Tornado Water
		else
		{
			// After the last of 3 buttons, currentIndex reaches 3 and is set back to 2. This keeps
			// it a valid index for YouLose and for the slider and button lookups.
			currentIndex--;

			AudioLogic.Play(clipEffect[currentIndex], 0f, false);

			StartCoroutine(CountDown(timeLimit));

			labelTime.gameObject.SetActive(true);
			bkgTime.SetActive(true);

			UITweener tw = labelTime.transform.parent.GetComponent<UITweener>();
			tw.ResetToBeginning();
			tw.Play(true);

			tornado.BeginTornado();

			AudioLogic.PlayDelayed(0.5f, "WindLoop", tornado.transform, 5.0f, true);
			AudioLogic.Stop("City", 7f);

			tweenButton.Play(false);

			// LoweringSun stops 3 s after the last element, leaving the sun wherever it has
			// reached.
			StartCoroutine(WaitBeforeLoweringSunStop(3.0f));
		}
		
		// Each delivered element lowers the target by 0.06, so a start of 1.0 with 3 buttons ends
		// at 0.82.
		endSunIntensity -= 0.06f;
	}

    IEnumerator WaitBeforeLoweringSunStop(float tStop)
    {
        yield return new WaitForSeconds(tStop);

        isLoweringSun = false;
    }
    
	/// <summary>
	/// Lerping by deltaTime closes about that fraction of the remaining gap each frame, an
	/// exponential approach that covers roughly 63% per second.
	/// </summary>
	IEnumerator LoweringSun()
    {
        float startIntensity = sun.intensity;

        while (isLoweringSun)
        {
            sun.intensity = Mathf.Lerp(sun.intensity, endSunIntensity, Time.deltaTime);
            sun.color = Color.Lerp(sun.color, endSunColor, Time.deltaTime);
            
            yield return null;
        }
    }

    IEnumerator YouWin()
    {
        // Setting this makes CountDown leave its loop without calling YouLose.
        stopCountDown = true;

		if (labelTime.GetComponent<AudioSource>().isPlaying)
		{
			labelTime.GetComponent<AudioSource>().Stop();
		}

        tweenResult.SetActive(true);

        UIButton[] enablers = tweenResult.GetComponentsInChildren<UIButton>(true);

        for (int i = 0; i < enablers.Length; i++)
        {
            enablers[i].gameObject.SetActive(true);
            enablers[i].GetComponent<Collider>().enabled = true;            
            enablers[i].UpdateColor(true);
        }

        UITweener[] tweens = tweenResult.GetComponentsInChildren<UITweener>();

        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].Play(true);
        }

        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// A sprite still being dragged is returned to its button. All button colliders are disabled so
    /// no further charging can start, and the tornado, the wind loop and origin are stopped.
    /// </summary>
    void YouLose()
    {
		if (labelTime.GetComponent<AudioSource>().isPlaying)
		{
			labelTime.GetComponent<AudioSource>().Stop();
		}

        // The bounds check guards the slider lookup when currentIndex has moved past the last
        // slider.
        if(currentIndex < sliders.Length)
            sliders[currentIndex].value = 0.0f;

		AudioLogic.Play("City", 0f, true);
		
        isCharged = false;

        if (actionButton != null)
        {
            actionButton.parent = buttons[currentIndex].transform;
            actionButton.localPosition = originActionButton;
        }

        actionButton = null;
        originActionButton = Vector3.zero;
        
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].GetComponent<Collider>().enabled = false;
        }

        tweenResult.SetActive(true);

        UIButton[] enablers = tweenResult.GetComponentsInChildren<UIButton>(true);

        for (int i = 0; i < enablers.Length; i++)
        {
            enablers[i].gameObject.SetActive(true);
            enablers[i].GetComponent<Collider>().enabled = true;
            enablers[i].UpdateColor(true);
        }

        UITweener[] tweens = tweenResult.GetComponentsInChildren<UITweener>();

        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].Play(true);
        }

		tornado.EndTornado();
		AudioLogic.Stop("WindLoop", 7f);
		
		origin.Stop();
    }

    string FormatTime(float time)
    {
        int seconds = (int)(time % 60);
        return string.Format("{00}", seconds);
    }

    IEnumerator ResumeSpeedIndicator()
    {
        yield return new WaitForSeconds(Indicator.startLifetime);

        Indicator.startSpeed = 2.0f;
    }

    Color GetRandomColor()
    {
        return new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
    }
	
}
