/*
 * Runs a carousel of news panels with one indicator sprite per active panel. Awake loads news from
 * the loader into a block of panels. A timer coroutine then advances every newsTimeSeconds to the
 * next visible panel, wrapping around, and MoveNext and MovePrevious use the same animated
 * transition. Content moves either by setting a tk2d scroll area value or by shifting the panels'
 * parent so the chosen panel lands where the first panel stood at startup. Each panel state change
 * re-runs updateIndicators, which re-centres the indicators, shows an empty panel when nothing is
 * visible and jumps back to the first visible panel.
 */
using System.Collections.Generic;
using UnityEngine;



public class NewsUI : MonoBehaviour {

	public delegate void NewsClick(NewsPanelUI panel);

	[SerializeField()]
	int MAX_NEWS = 3;
	[SerializeField]
	int newsPanelOffset;
	[SerializeField()]
	float transitionTimeSeconds = 0.2f;
	[SerializeField()]
	float newsTimeSeconds = 3.0f;
	[SerializeField()]
	NewsLoader loader;
	int currentNewsIdx = 0;

	[SerializeField()]
	Collider swipeArea;
	[SerializeField()]
	tk2dUIScrollableArea scrollArea;

	/// <summary>
	/// Stays set for the whole animated move, so Move, MoveNext and MovePrevious ignore requests
	/// that would interrupt it.
	/// </summary>
	bool isTransitioning = false;
	Transform contentTransform;
	Vector3 contentInitialPos;
	/// <summary>
	/// World position of the first panel at startup; each move without a scroll area shifts the
	/// content so the selected panel sits here.
	/// </summary>
	Vector3 currentPanelPos;

	List<News> currentNews = new List<News>();
	[SerializeField]
	List<NewsPanelUI> panels = new List<NewsPanelUI>();
	
	[SerializeField]
	Color indicatorNotSelectedColor = new Color(0.4f, 0.4f, 0.4f);
	[SerializeField]
	Color indicatorSelectedColor = new Color(1,1,1);

	[SerializeField]
	List<tk2dSprite> indicators = new List<tk2dSprite>();
	
	int activePanels = 0;
	/// <summary>
	/// Indicator positions captured in Awake, used as fixed slots when the indicators are
	/// re-centred.
	/// </summary>
	Vector3[] originalPositions = null;

	[SerializeField]
	HeartsControl heartsControl;

	[SerializeField]
	GameObject NoNewsPanel;

	/// <summary>
	/// Hands indicators out in order to active panels only, so indicator j belongs to the j-th
	/// active panel; there must be at least as many indicators as active panels.
	/// </summary>
	void associateIndicatorsToPanels()
	{
		activePanels = 0;
		int j = 0;	
		for(int i=0; i<panels.Count; i++)
		{
			if(panels[i].gameObject.activeSelf) {
				panels[i].Indicator = indicators[j++];
				panels[i].Indicator.gameObject.SetActive(true);
			}
		}
		activePanels = j;
	}

	void centerIndicatorsPanels ()
	{
		// Centres the used indicators among the original slots: with 5 indicators and 3 active
		// panels the start is 2 - 1 = 1, so indicators 0, 1 and 2 move to slots 1, 2 and 3.
		int startIndexIndicators = (indicators.Count >> 1) - (activePanels >> 1);
		int actualIndicator = 0;
		for(int i = startIndexIndicators; i<startIndexIndicators + activePanels; i++) {
			indicators[actualIndicator++].transform.position  = originalPositions[i];
		}
	}

	void loadNews()
	{
		currentNews = loader.LoadFromDisk();
		// Resets to the first panel because the new list may differ from the one shown before, as
		// after a language change.
		currentNewsIdx = 0;

		for (int i=0; i<currentNews.Count && i < MAX_NEWS; i++) {
			panels[i + newsPanelOffset].Populate(currentNews[i]);
		}

		// Hides the unused news slots; with MAX_NEWS 3, offset 1 and two news items, panel 3 is
		// hidden.
		if(currentNews.Count < MAX_NEWS) {
			for(int i = currentNews.Count; i<MAX_NEWS; i++) {
				panels[i + newsPanelOffset].gameObject.SetActive(false);
			}
		}
			  
		// Every indicator starts unselected; updateIndicators then reassigns them and may select
		// the first visible panel.
		for (int i = 0; i < indicators.Count; i++) {
			indicators[i].color = indicatorNotSelectedColor;
		}
		updateIndicators();
	}
	
	public event NewsClick News_OnClick;

	void Awake () {
		LoadLanguage.OnLanguageChange += OnLanguageChange;
		for(int i = 0; i<panels.Count; i++) {
			panels[i].OnStateChange += updateIndicators;
		}
		originalPositions = new Vector3[indicators.Count];
		for(int i=0; i < indicators.Count; i++) {
			originalPositions[i] = indicators[i].transform.position;
		}

		// Without a loader the component removes itself and leaves the panels as they are.
		if(loader)
		{
			if(scrollArea) {
				scrollArea.Value = 0;
			}
			else {
				// Records the content's starting position so later moves can be computed relative
				// to the first panel's place.
				contentTransform = panels[0].transform.parent;
				contentInitialPos = contentTransform.position;
				currentPanelPos = panels[0].transform.position;
			}
			loadNews();
			if(activePanels > 0) {
				selectCurrent();
			}
		}
		else
		{
			Destroy(this);
		}
	}
	
	void Start () {
		StartCoroutine(showNewsForTime(newsTimeSeconds));
	}
	
	#region News flip functions
	public void NavigateToNews()
	{
		if(News_OnClick != null) News_OnClick(panels[currentNewsIdx]);
	}

	public void MoveNext () {
		// Needs at least two active panels and stops at the last one instead of wrapping; inactive
		// panels are skipped.
		if(!isTransitioning && activePanels > 1 && currentNewsIdx < panels.Count-1) {
			int idx = currentNewsIdx + 1;
			// Busca el siguiente sitio disponible teniendo en cuenta que pueden estar dishabilitados
			while(idx < panels.Count && !panels[idx].isActiveAndEnabled) {
				++idx;
			}
			if(idx < panels.Count) {
				Move(idx, 1);
			}
		}
	}

	void updateScrollingArea() {		// Calculamos el desplazamiento
		if(scrollArea) {
			// Maps the index to the scroll value as 1.5 × index / panels.Count, the same formula
			// as calculateFinalPos; with 4 panels and index 2 the value is 0.75.
			float panningPos = currentNewsIdx * (1.0f / (panels.Count));
			scrollArea.Value = panningPos * 1.5f;
		}
		else {
			// Translates the parent along x only, by the world distance that moves the current
			// panel onto currentPanelPos.
			Vector3 originalContentLocalPos = panels[currentNewsIdx].transform.localPosition;
			Vector3 finalContentLocalPos = contentTransform.InverseTransformPoint(currentPanelPos);
			Vector3 localMovementAmount = finalContentLocalPos - originalContentLocalPos;
			Vector3 movementAmount = contentTransform.TransformVector(localMovementAmount);
			contentTransform.transform.Translate(movementAmount.x, 0, 0, Space.World);
		}
	}
	
	public void MovePrevious () {
		if(!isTransitioning && currentNewsIdx > 0 && activePanels > 1) {
			int idx = currentNewsIdx - 1;
			// Busca el siguiente sitio disponible teniendo en cuenta que pueden estar dishabilitados
			while(idx >= 0 && !panels[idx].isActiveAndEnabled) {
				--idx;
			}
			if(idx >= 0) {
				Move(idx, -1);
			}
		}
	}
	
	public void Move (int idx, int inc) {
		if(!isTransitioning) // Para que no interrumpa una transision
		{
			// Stops the pending auto-advance timer so it cannot fire after the manual move;
			// moveToNextNews restarts it when it finishes.
			StopAllCoroutines();
			StartCoroutine(moveToNextNews(idx));
		}
	}
	
	public bool IsInsideContent(Vector3 position) {
		
		if(swipeArea) {
			Vector3 swipeAreaPosition = swipeArea.transform.position;
			// Copies the collider's depth into the point so only x and y decide whether it lies
			// inside the bounds.
			position.z = swipeAreaPosition.z;
			Bounds bounds = swipeArea.bounds;
			return bounds.Contains(position);
		} else
		if(scrollArea != null) {
			position.z = scrollArea.transform.position.z;
			return scrollArea.collider.bounds.Contains(position);
		}
		return false;
	}
	
	void selectCurrent () {
		panels[currentNewsIdx].OnShow();
		panels[currentNewsIdx].Indicator.color = indicatorSelectedColor;
	}
	
	void unselectCurrent () {
		panels[currentNewsIdx].OnHide();
		panels[currentNewsIdx].Indicator.color = indicatorNotSelectedColor;
	}
	
	Vector3 calculateFinalPos(int newIdx) {
		if(scrollArea) {
			float panningPos = 1.5f * (newIdx * (1.0f / (panels.Count)));
			return Vector3.right * panningPos;
		} else {
			Vector3 originalContentLocalPos = panels[newIdx].transform.localPosition;
			Vector3 finalContentLocalPos = contentTransform.InverseTransformPoint(currentPanelPos);
			Vector3 localMovementAmount = finalContentLocalPos - originalContentLocalPos;
			// TransformPoint of the local offset gives the content's current world position plus
			// that offset in world space, which is the target content position.
			Vector3 movementAmount = contentTransform.TransformPoint(localMovementAmount);
			return movementAmount;
		}
		
	}

	Vector3 getCurrentPos()
	{
		if(scrollArea) {
			return Vector3.right * scrollArea.Value;
		}
		else {
			return contentTransform.position;
		}
	}

	void updateContentPosition(Vector3 newPos)
	{
		if(scrollArea) {
			scrollArea.Value = newPos.x;
		}
		else {
			contentTransform.position = newPos;
		}
	}

	System.Collections.IEnumerator moveToNextNews (int newIdx) {
		isTransitioning = true;
		unselectCurrent();
		
		float remainingTime = transitionTimeSeconds;
		Vector3 finalPos = calculateFinalPos(newIdx);
		Vector3 currentPos = getCurrentPos();
		
		while(remainingTime >= 0) {
			if(scrollArea) {
				// The interpolation factor runs from 0 to 1 as remainingTime falls; with a 0.2 s
				// transition and 0.05 s left, the value sits three quarters of the way to
				// finalPos.
				scrollArea.Value = Mathf.Lerp(currentPos.x, finalPos.x, 1 - Mathf.Clamp01(remainingTime / transitionTimeSeconds));
			}
			else {
				contentTransform.transform.position = Vector3.Lerp(currentPos, finalPos, 1 - Mathf.Clamp01(remainingTime / transitionTimeSeconds));
			}
			remainingTime -= Time.deltaTime;
			yield return 0;
		}
		// Snaps to the exact target because the last frame's interpolation can stop short of it.
		updateContentPosition(finalPos);
		currentNewsIdx = newIdx;
		selectCurrent();
		heartsControl.ForceRefreshHearts();
		isTransitioning = false;
		StartCoroutine(showNewsForTime(newsTimeSeconds));
	}
	
	System.Collections.IEnumerator showNewsForTime(float time) {
		int startingNews = currentNewsIdx;
		
		yield return new WaitForSeconds(time);
		if(activePanels > 1)
		{
			// Wraps to the start: with 4 panels, current index 3 and panel 0 inactive, the search
			// tries 0 and then settles on 1. The loop ends only on an active and enabled panel.
			int nextNews = (currentNewsIdx + 1) % panels.Count;
			while(!panels[nextNews].isActiveAndEnabled)
			{
				nextNews = (nextNews + 1) % panels.Count;
			}
			Move(nextNews, 1);
		}
	}
	#endregion News flip functions
	
	void updateIndicators()
	{
		associateIndicatorsToPanels();
		centerIndicatorsPanels();

		// Desactiva indicadores
		for(int i=activePanels; i<indicators.Count; i++)
		{
			// Indicators past the active count have no panel, so they are hidden.
			indicators[i].gameObject.SetActive(false);
		}
		
		// With no active panel the timer stops and the empty panel is shown in place of the news,
		// brought into view when the panels' parent is moved (no scroll area).
		if(activePanels == 0)
		{
			StopAllCoroutines();
			if(NoNewsPanel && NoNewsPanel.activeSelf == false)
			{
				NoNewsPanel.SetActive(true);
				if(!scrollArea) {
					Vector3 originalContentLocalPos = NoNewsPanel.transform.localPosition;
					Vector3 finalContentLocalPos = contentTransform.InverseTransformPoint(currentPanelPos);
					Vector3 localMovementAmount = finalContentLocalPos - originalContentLocalPos;
					Vector3 movementAmount = contentTransform.TransformPoint(localMovementAmount);
					updateContentPosition(movementAmount);
				}
			}
		}
		else 
		{
			// Only the empty panel is hidden here; showFirstActivePanel repositions the content
			// when it changes the current panel.
			if(NoNewsPanel && NoNewsPanel.activeSelf == true)
			{
				NoNewsPanel.gameObject.SetActive(false);
			}

			showFirstActivePanel();
		}
	}
	
	
	private void showFirstActivePanel()
	{
		// Muestra el primer panel disponible si el panel actual no es el primero
		if(activePanels > 0)
		{
			int firstActive = 0;
			for(int i=0; i<panels.Count; i++)
			{
				if(panels[i].gameObject.activeSelf)
				{
					firstActive = i;
					break;
				}
			}
			// Jumps when the current panel has been hidden or an earlier panel became active; with
			// current index 2 and panel 0 re-enabled, it moves straight to 0 without animation.
			if(!panels[currentNewsIdx].gameObject.activeSelf || firstActive < currentNewsIdx)
			{
				StopAllCoroutines();
				// OnHide and the indicator colour reset are sent only to a panel that is still
				// active.
				if(panels[currentNewsIdx].gameObject.activeSelf)
				{
					unselectCurrent();
				}
				currentNewsIdx = firstActive;
				updateContentPosition(calculateFinalPos(currentNewsIdx));
				selectCurrent();
				StartCoroutine(showNewsForTime(newsTimeSeconds));
			}
		}
	}
	

	
	void OnLanguageChange()
	{
		loadNews();
	}
	
	public void OnDestroy () {
		LoadLanguage.OnLanguageChange -= OnLanguageChange;
		for(int i = 0; i < panels.Count; i++)
		{
			// Panels destroyed before this component compare as null under Unity, so they are
			// skipped.
			if(panels[i])
			{
				panels[i].OnStateChange -= updateIndicators;
			}
		}
	}
	
}
