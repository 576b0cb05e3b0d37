/*
 * Feeds a channel's chat content to an EnhancedScroller. The controller is the scroller's delegate
 * and answers cell count, cell heights and cell views from the _data list of type-and-VO
 * containers. Add methods build containers for messages, decision buttons, spacing, busy and
 * system texts, and insert them through AddContainerToData. Most of them then call ReloadData,
 * which reloads the scroller and auto-scrolls to the last cell. lastAddedElementType is shared
 * state that decides whether a spacing cell goes in before the next element. Init must run before
 * any add, and ReloadData does nothing until Loaded is set true.
 */
using System;
using System.Collections.Generic;

using EnhancedUI;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;


public class ES_ScrollerController : GUI_ContentManager, IEnhancedScrollerDelegate {
	const int AMOUNTOFLINES = 2000;

	const string DECISIONIDENTIFIER = "Decision";
	const string WRITINGINDICATORTEXT = ". . .";
	public const string BUSYTEXT = "Downtime_Busy_Text";
	const string BUSYCONTINUETEXT = "Downtime_Busy_Resumed_Text";

	public enum ChannelElementTypes {
		None,
		Message,
		MessageEncrypted,
		DecisionButton,
		DecisionButtonTimed,
		Writing,
		Busy,
		EncryptionArea,
		DebugInfo,
		DebugWarning,
		Spacing
	}

	/// <summary>
	/// Pairs the cell view class to use with its view object; GetPrefab maps the type to a prefab,
	/// and the VO's cellHeight sizes the cell.
	/// </summary>
	public class ViewTypeContainer {
		public Type type;
		public ChannelElementVO vo;
	}

	/// <summary>
	/// Cell data in display order, preallocated for AMOUNTOFLINES entries; the list still grows
	/// past that if needed.
	/// </summary>
	List<ViewTypeContainer> _data = new List<ViewTypeContainer>( AMOUNTOFLINES );
	ES_EnhancedScroller myScroller;

	[SerializeField]
	bool showDecisionAfterHiding;

	/// <summary>
	/// Per-loop bookkeeping keyed by loop ID; the loops over it read keys 0 to Count-1, so IDs are
	/// expected to run contiguously from 0.
	/// </summary>
	Dictionary<int, ES_Loop> loopByIndex = new Dictionary<int, ES_Loop>();

	Rect scrollerRect;

	/// <summary>
	/// Kind of the most recently added element; add methods read it to decide on a spacing cell,
	/// and AddEndIndicator reads it to avoid repeating busy text.
	/// </summary>
	ChannelElementTypes lastAddedElementType;

	ES_DecisionFactory decisionFactory;
	ES_MessageFactory messageFactory;

	/// <summary>
	/// Decisions still awaiting a choice, so that EndDecision and HideTreasonButton can resolve
	/// them by channel identifier.
	/// </summary>
	readonly List<ES_Decision> decisionsActive = new List<ES_Decision>();

	Styles styles;

	public event Action OnScrollerReachedEnd;

	bool _loaded;
	public bool Loaded {
		get { return _loaded; }
		set {
			_loaded = value;
			// Loading also re-enables auto-scrolling, and ReloadData(true) jumps straight to the
			// last cell without tweening; unloading disables auto-scrolling.
			AutoScrollingActive = value;
			if (_loaded) {
				ReloadData( true );
			}
		}
	}



	public override void Init( Transform contentParent, string identifier ) {
		this.identifier = identifier;
		GameObject channel = ChannelFactory.GetChannel(
			GameObject.Find( "Content" ),
			identifier,
			contentParent,
			channelPrefabs,
			this
		);
		myScroller = channel.GetComponentInChildren<ES_EnhancedScroller>();
		// The scroller calls back into this controller for counts, sizes and views, and reports
		// visibility changes and scrolling to the two handlers.
		myScroller.Delegate = this;
		myScroller.cellViewVisibilityChanged = CellViewVisibilityChanged;
		myScroller.scrollerScrolled = ScrollerScrolled;
		myScroller.name = identifier + "_scroller";
		myScroller.Init( this, identifier );
		
		styles = Styles.I;

		//Set up current style
		currentStyle = this.styles.GetStyle( ES_Message.MessageStyle.HANNA );

		// Must run before the factories are created, because the decision factory receives
		// scrollerRect.
		CalculateScrollerRectSize();

		decisionFactory = new ES_DecisionFactory( this.myScroller, this.scrollerRect, channelPrefabs.ES_Decision_Button );
		messageFactory = new ES_MessageFactory( channelPrefabs.ES_Message );

		// Reaching the end of the content, for example after the user scrolls back down, turns
		// auto-scrolling back on.
		this.OnScrollerReachedEnd += () => { this.AutoScrollingActive = true; };
	}

	void CalculateScrollerRectSize() {
		// Forces a layout pass so AreaRect reflects the current size; for example, a 500-wide area
		// with 10 left and 10 right padding gives a usable width of 480.
		Canvas.ForceUpdateCanvases();
		this.scrollerRect = myScroller.AreaRect;
		this.scrollerRect.width -= this.myScroller.padding.left + this.myScroller.padding.right;
	}


	#region scroller

	
	public int GetNumberOfCells( EnhancedScroller scroller ) {
		return _data.Count;
	}

	public float GetCellViewSize( EnhancedScroller scroller, int dataIndex ) {
		// Heights are precomputed when each container is built, so the scroller never measures the
		// views itself.
		return _data[dataIndex].vo.cellHeight;
	}


	public EnhancedScrollerCellView GetCellView( EnhancedScroller scroller, int dataIndex, int cellIndex ) {
		ViewTypeContainer container = _data[dataIndex];
		
		// Types not mapped in GetPrefab give a null prefab here.
		EnhancedScrollerCellView viewPrefab = GetPrefab( container.type );
		
		
		// The scroller recycles or creates a view from the prefab, and ES_ContentUpdater fills it
		// from the container's VO.
		return ES_ContentUpdater.UpdateContent( container, scroller.GetCellView( viewPrefab ) );
	}


	public void CellViewVisibilityChanged( EnhancedScrollerCellView cellView ) {
		//Make sure that decision-Text-Animations do not resume unnecessary
		if( !cellView.active ) {
			// When a cell scrolls out of view, decision buttons pause their animation and messages
			// drop their text, before any IAnimatable on the view is stopped below.
			var asDecision = cellView as ES_Decision_Button;
			if( asDecision != null ) {
				asDecision.PauseAnimation();
			}
			var asMessage = cellView as ES_Message;
			if( asMessage != null ) {
				asMessage.RemoveText();
			}
		}
		// Views without an IAnimatable get only the pause or text removal above; otherwise the
		// animation starts at the current Time.time when shown and stops when hidden.
		IAnimatable animatable = cellView.GetComponent<IAnimatable>();
		if( animatable == null ) {
			return;
		}
		if( cellView.active ) {
			animatable.StartAnimation( Time.time );
		}
		else {
			animatable.StopAnimation();
		}
	}

	#endregion


	#region data

	//Called externally
	public override int StartLoopArea() {
	
		return 0;
	}


	public override void EndLoopArea( int loopID ) {

	}


	public void EndDecision( int decision, string channelIdentifier ) {

		// Only the first decision with a matching channel identifier is clicked, with the true
		// flag, and removed. The break is needed because removing from the list inside foreach
		// would make the next iteration throw.
		foreach( ES_Decision d in this.decisionsActive ) {
			if( d.channelIdentifier == channelIdentifier ) {
				d.Click_Decision( decision,true  );
				this.decisionsActive.Remove( d );
				break;
			}
		}
	}


	public override void AddNewMessage( int loopID, Text_Container text, float textDuration ) {
		// A spacing cell separates this message from a preceding message or decision button; after
		// spacing, busy text or nothing, no spacing is added.
		if( this.lastAddedElementType == ChannelElementTypes.Message || this.lastAddedElementType == ChannelElementTypes.DecisionButton ) {
			AddSpacing( loopID );
		}

		this.lastAddedElementType = ChannelElementTypes.Message;
		
		var container = messageFactory.CreateNewMessage( loopID, currentStyle, this.scrollerRect.width, text, _loaded, textDuration );
		(container.vo as ES_Message.MessageVO).animationStartTime = Time.unscaledTime;
		InternalAddViewTypeContainer( container, loopID );
	}


	public override void AddNewDecision( int loopID, Text_Localized[] decisions, Action<int> decisionAction, bool addButton, float time = 0 ) {
		// Unlike messages, a decision that directly follows another decision gets no spacing.
		if( lastAddedElementType == ChannelElementTypes.Message ) {
			AddSpacing( loopID );
		}

		lastAddedElementType = ChannelElementTypes.DecisionButton;
		ES_Decision decision = decisionFactory.CreateNewDecision( identifier, decisions, decisionAction, currentStyle, time );
		// Registered so that EndDecision or HideTreasonButton can resolve it later.
		decisionsActive.Add( decision );

		// Each option becomes its own cell: timer VOs get the timer view and all others the plain
		// button view. The data is reloaded once, after all cells are inserted.
		foreach( ES_Decision_Button.ButtonVO button in decision.buttons ) {
			ViewTypeContainer container = new ViewTypeContainer {
				type = button is ES_Decision_Button_Timer.ButtonTimerVO ? typeof( ES_Decision_Button_Timer ) : typeof( ES_Decision_Button ),
				vo = button
			};
			
			AddContainerToData( container, loopID );
		}
		ReloadData();
	}



	/// <summary>
	/// Rebuilds a decision that was already answered. It has no callback, is not registered in
	/// decisionsActive, and does not call ReloadData, so the cells appear with the next reload.
	/// </summary>
	public override void AddNewDecision( int loopID, Text_Localized[] decisionTexts, int alreadyChosen, float time = 0f ) {
		if( lastAddedElementType == ChannelElementTypes.Message ) {
			AddSpacing( loopID );
		}

		lastAddedElementType = ChannelElementTypes.DecisionButton;
			
		var style = currentStyle;
		var i = 0;
		foreach (var decisionText in decisionTexts)
		{
			var button = decisionFactory.CreateDecisionButton(time, decisionText, i, style, null);
			// For example, with three texts and alreadyChosen 1, button 1 is chosen and buttons 0
			// and 2 are unchosen; an alreadyChosen outside that range marks all of them unchosen.
			if (i == alreadyChosen) button.selectState = ES_Decision_Button.ButtonState.chosen;
			else button.selectState = ES_Decision_Button.ButtonState.unchosen;
			var container = new ViewTypeContainer
			{
				type = button is ES_Decision_Button_Timer.ButtonTimerVO ? typeof(ES_Decision_Button_Timer) : typeof(ES_Decision_Button),
				vo = button
			};

			AddContainerToData(container, loopID);
			i++;
		}
	}


	/// <summary>
	/// Adds a single standalone button in loop 0 that runs clickAction; lastAddedElementType is
	/// left unchanged.
	/// </summary>
	public override void AddNewDecisionButton( Text_Localized text, UnityEngine.Events.UnityAction clickAction ) {
		var button = decisionFactory.CreateDecisionButton( text, currentStyle, clickAction );

		ViewTypeContainer container = new ViewTypeContainer {
			type = typeof( ES_Decision_Button ),
			vo = button
		};
		InternalAddViewTypeContainer( container, 0 );


	}

	protected override void AddSpacing( int loopID ) {
		float height = ES_ContentUpdater.GetHeightForType( ChannelElementTypes.Spacing );

		// A height of -1 means spacing has not been measured yet; a measurement is generated and
		// the height is read again.
		if( height == -1 ) {
			ES_ContentUpdater.GenerateMeasureForSpacing( ChannelElementTypes.Spacing );
			height = ES_ContentUpdater.GetHeightForType( ChannelElementTypes.Spacing );
		}

		ViewTypeContainer container = new ViewTypeContainer {
			type = typeof( ES_Spacing ),
			vo = new ES_Message.MessageVO () {
				loopID = loopID,
				cellHeight = height
			}
		};


		// Marking spacing as the last element stops the next message or decision from adding a
		// second spacing cell.
		lastAddedElementType = ChannelElementTypes.Spacing;
		InternalAddViewTypeContainer( container, loopID );
	}

	public override void AddEndIndicator( int loopID ) {
		//Do not display busy text twice in ongoing conversation
		if( lastAddedElementType == ChannelElementTypes.Busy ) {
			return;
		}


		// On channel_1 the story ends: the next save is requested and a localized end-of-story
		// system message is shown. Every other channel shows busy text instead.
		if( this.identifier == "channel_1" ) {
			Savegame.I.GetNextSave( "channel_1", String.Empty, false );

			Text_Localized text = GeneralTranslationHolder.I.GetText( "Story_End" );
			AddSystemMessage( loopID, text );
		}
		else {
			AddBusyText( loopID );
		}
	}


	void AddContainerToData( ViewTypeContainer container, int loopID ) {
		// Must come before GetIndexForLoop, which warns and returns 0 for a loop that has not been
		// registered.
		IncreaseLoopRange( loopID );

		
		_data.Insert( GetIndexForLoop( loopID ), container );
		// Busy cells are added without raising the new-content notification.
		if( container.type != typeof(ES_Busy) ) {
			CallOnNewContentAdded(true);
		}
		// Running sum of cell heights that ReloadData uses to compute the full content height.
		totalContentHeight += container.vo.cellHeight;
	}


	void InternalAddViewTypeContainer( ViewTypeContainer container, int loopID ) {
		AddContainerToData( container, loopID );
		ReloadData();
	}


	void IncreaseLoopRange( int loopID ) {

		// A new loop ID only gets a fresh ES_Loop entry. A known ID increments LoopLength for
		// every loop keyed 0 to Count-1, and a missing key in that range makes the indexer throw.
		if( !loopByIndex.ContainsKey( loopID ) ) {
			loopByIndex.Add( loopID, new ES_Loop() );
		}
		else{
			for( int i = 0; i < loopByIndex.Count; i++ ) {
				loopByIndex[i].LoopLength++;
			}
		}
	}


	void DecreaseLoopRange( int loopID ) {

		if( !loopByIndex.ContainsKey( loopID ) ) {
			return;
		}

		// Decrements LoopLength for loop IDs from loopID up to Count-1; an unknown ID leaves
		// everything unchanged.
		for( int i = loopID; i < loopByIndex.Count; i++ ) {
			loopByIndex[i].LoopLength--;
		}
	}


	/// <summary>
	/// Get the index in the scollerdata for a loop.
	/// Call IncreaseLoopRange before calling this
	/// </summary>
	/// <returns>The index for loop.</returns>
	/// <param name="loopID">Loop ID.</param>
	int GetIndexForLoop( int loopID ) {
		//This should not happen
		if( !loopByIndex.ContainsKey( loopID ) ) {
			Debug.LogWarning( "A Loop index has been asked that has not been created yet. Use IncreaseLoopRange before calling this" );
			return 0;
		}

		int index = 0;
		// Any loopID above 0 breaks on the first pass, when i is 0, giving index 0; only loopID 0
		// sums all lengths. For example, loops 0 and 1 with lengths 3 and 2 give 5 for loopID 0
		// and 0 for loopID 1.
		for( int i = 0; i < loopByIndex.Count; i++ ) {

			if( i < loopID ) {
				break;
			}

			if( !loopByIndex.ContainsKey( i ) ) {
				Debug.Log( i + " is too big for " + loopByIndex.Count );
			}
			index += loopByIndex[i].LoopLength;
		}

		return index;
	}



	void IndicatorForLoop( ES_Loop loop, bool enable ) {
		float height = ES_ContentUpdater.GetHeightForType( ChannelElementTypes.Writing );


		// Like spacing, the writing indicator's height is measured on first use when the lookup
		// returns -1.
		if( height == -1 ) {
			ES_ContentUpdater.GenerateMeasureForSpacing( ChannelElementTypes.Writing );
			height = ES_ContentUpdater.GetHeightForType( ChannelElementTypes.Writing );
		}

		var container = new ViewTypeContainer {
			type = typeof( ES_Writing ),
			vo = new ES_Writing.WritingVO() {
				enable = enable,
				cellHeight = height,
				storedCellHeight = height
			}
		};


		// The writing-indicator container is only stored on the loop, not inserted into _data, so
		// this method shows nothing by itself.
		loop.indicatorContainer = container;
	}

	#endregion


	#region update-calls

	public override void AddBusyText( int loopID ) {
		// On channel_1 the busy notice is a SYSTEM-styled message cell measured with its text;
		// other channels use a dedicated ES_Busy cell of fixed measured height.
		bool useMessage = (identifier == "channel_1");

		if( useMessage && this.lastAddedElementType == ChannelElementTypes.Message ) {
			AddSpacing( loopID );
		}

		Text_Localized text = GeneralTranslationHolder.I.GetText( BUSYTEXT );

		float height = !useMessage
			? ES_ContentUpdater.GetHeightForType( ChannelElementTypes.Busy )
			: ES_ContentUpdater.GetHeightForTypeAndText( ChannelElementTypes.Message, this.styles.GetStyle( ES_Message.MessageStyle.SYSTEM ), text.GetText() );

		// When no measurement exists, the matching measure is generated from the ES_Busy prefab
		// and the height is looked up again.
		if( height == -1 ) {
			if( useMessage ) {
				ES_ContentUpdater.GenerateMeasureForMessage( this.scrollerRect.width, channelPrefabs.ES_Busy );
			}
			else {
				ES_ContentUpdater.GenerateMeasureForBusy( channelPrefabs.ES_Busy as ES_Busy );
			}
			height = !useMessage
				? ES_ContentUpdater.GetHeightForType( ChannelElementTypes.Busy )
				: ES_ContentUpdater.GetHeightForTypeAndText( ChannelElementTypes.Message, this.styles.GetStyle( ES_Message.MessageStyle.SYSTEM ), text.GetText() );
		}


		ViewTypeContainer container = new ViewTypeContainer {
			type = useMessage ? typeof( ES_Message ) : typeof( ES_Busy ),
			vo = new ES_Message.MessageVO () {
				loopID = loopID,
				cellHeight = height,
				textContainer = text,
				style = this.styles.GetStyle( ES_Message.MessageStyle.SYSTEM )
			}
		};


		// On channel_1 the busy cell counts as a message, so AddEndIndicator's busy check does not
		// suppress a repeat there.
		lastAddedElementType = useMessage ? ChannelElementTypes.Message : ChannelElementTypes.Busy;
		InternalAddViewTypeContainer( container, loopID );
	}

	public override void AddConnectionResumedText( int loopID ) {
		// channel_2 never gets the connection-resumed notice.
		if( identifier == "channel_2" ) {
			return;
		}

		Text_Localized text = GeneralTranslationHolder.I.GetText( BUSYCONTINUETEXT );
		AddSystemMessage( loopID, text );
	}


	public void AddSystemMessage( int loopID, Text_Localized text ) {
		if( this.lastAddedElementType == ChannelElementTypes.Message ) {
			AddSpacing( loopID );
		}

		float height = ES_ContentUpdater.GetHeightForTypeAndText(
			ChannelElementTypes.Message,
			this.styles.GetStyle( ES_Message.MessageStyle.SYSTEM ),
			text.GetText()
		);

		if( height == -1 ) {
			ES_ContentUpdater.GenerateMeasureForMessage( this.scrollerRect.width, channelPrefabs.ES_Busy );
			height = ES_ContentUpdater.GetHeightForTypeAndText(
				ChannelElementTypes.Message,
				this.styles.GetStyle( ES_Message.MessageStyle.SYSTEM ),
				text.GetText()
			);
		}


		// When the game manager reports fast skipping, the VO is marked as having already started
		// its animation.
		ViewTypeContainer container = new ViewTypeContainer {
			type = typeof( ES_Message ),
			vo = new ES_Message.MessageVO () {
				loopID = loopID,
				cellHeight = height,
				textContainer = text,
				style = this.styles.GetStyle( ES_Message.MessageStyle.SYSTEM ),
				animationStarted = Game_Manager.I.ShouldFastSkipTexts()
			}
		};


		lastAddedElementType = ChannelElementTypes.Message;
		InternalAddViewTypeContainer( container, loopID );
	}


	public override void ShowTreasonButton( Action callback ) {
		// Does nothing when military treason is unavailable; otherwise treason is toggled off
		// first, and then a two-option decision is added in loop 0.
		if( !Game_Manager.GetMilitaryTreasonAvailable() ) {

			return;
		}

		Game_Manager.ToggleMilitaryTreason( false );


		Text_Localized treasonText = GeneralTranslationHolder.I.GetText( "MilitaryButton_Treason" );
		Text_Localized noTreasonText = GeneralTranslationHolder.I.GetText( "MilitaryButton_NoTreason" );
		Text_Localized[] options = new Text_Localized[] {
			treasonText,
			noTreasonText
		};


		// Only option 0, the treason text, runs the callback, and only when one was given; option
		// 1 does nothing.
		AddNewDecision( 0, options, ( i )=> {
			if( i == 0 && callback != null ) {
				callback();
			}
		}, false );
	}

	//despite its name, this function is used for hiding military treason.
	public override	void HideTreasonButton() {

		// Resolves the first pending channel_2 decision as option 1 with the false flag and
		// removes it; the break stops the foreach after the list has changed.
		foreach( ES_Decision d in decisionsActive ) {
			if( d.channelIdentifier == "channel_2" ) {
				d.Click_Decision( 1, false  );
				decisionsActive.Remove( d );
				break;
			}
		}

	}


	public override void ChangeMessageStyle( string styleIdentifier ) {
		currentStyle = Styles.I.GetStyle( styleIdentifier );
	}

	#endregion


	EnhancedScrollerCellView GetPrefab( Type type ) {
		if( type == typeof( ES_Message ) ) {
			return channelPrefabs.ES_Message;
		}
		if( type == typeof( ES_Busy ) ) {
			return channelPrefabs.ES_Busy;
		}

		if( type == typeof( ES_MessageEncrypted ) ) {
			return channelPrefabs.ES_MessageEncrypted;
		}

	
		if( type == typeof( ES_Decision_Button ) ) {
			return channelPrefabs.ES_Decision_Button;
		}

		if( type == typeof( ES_Decision_Button_Timer ) ) {
			return channelPrefabs.ES_Decision_Button_Timer;
		}

		if( type == typeof( ES_Writing ) ) {
			return channelPrefabs.ES_Writing;
		}
		

		if( type == typeof( ES_EncryptionArea ) ) {
			return channelPrefabs.ES_EncryptionArea;
		}

		if( type == typeof( ES_Spacing ) ) {
			return channelPrefabs.ES_Spacing;
		}

		// Unmapped types yield null, which GetCellView then passes to the scroller.
		return null;
	}


	ES_Loop GetLoopByIndex( int index ) {
		// Creates the loop entry on first access, so callers always get a non-null ES_Loop.
		if( !loopByIndex.ContainsKey( index ) ) {
			loopByIndex.Add( index, new ES_Loop() );
		}
		return loopByIndex[index];
	}

	public override	RectTransform GetLoopParent( int loopID ) {
		// Every loop ID shares the scroller's own RectTransform.
		return this.myScroller.GetComponent<RectTransform>();
	}


	float totalContentHeight;
	float completeHeight;
	float percentage;
	public void ReloadData( bool instantScroll = false ) {
		if( !_loaded ) {
			return;
		}

		if( myScroller == null ) {
			return;
		}
		// For example, three cells totalling 300 with spacing 10 give completeHeight 320; against
		// a viewport 640 high, percentage is 0.5, meaning the content fits.
		completeHeight = totalContentHeight + (_data.Count - 1) * myScroller.spacing;
		percentage = completeHeight / scrollerRect.height;
		myScroller.ReloadData();

		// With no cells there is nothing to jump to; otherwise the view moves to the last cell.
		if( _data.Count == 0 ) {
			return;
		}

		Jump( _data.Count - 1, instantScroll );
	}

	#region scroll positioning
	public void Jump( int index, bool instantScroll = false ) {
		// Auto-scrolling is off while the user has scrolled away, so new content does not pull the
		// view back.
		if( !AutoScrollingActive ) {
			return;
		}

		// Instant jumps skip the tween; otherwise the move eases in and out over
		// Data_Options.TextTweenSpeed.
		if( instantScroll ) {
			myScroller.JumpToDataIndex( index, 1, 1, tweenType: EnhancedScroller.TweenType.immediate );
		}
		else {
			myScroller.JumpToDataIndex( index, 1, 1, tweenType: EnhancedScroller.TweenType.easeInOutQuad, tweenTime: Data_Options.TextTweenSpeed );
		}

	}

	bool AutoScrollingActive { get; set; }

	void ScrollerScrolled( EnhancedScroller scroller, Vector2 val, float scrollPosition ) {
		//User has interrupted the auto-scroll
		if( val.y > 0 && Input.touchCount > 0 ) {
			myScroller.StopJumping();
			AutoScrollingActive = false;
		}

		// The end event fires on every scroll callback while the view is at the end, not only on
		// arrival.
		if( !ScrollerReachedEnd() ) {
			return;
		}

		if( OnScrollerReachedEnd != null ) {
			OnScrollerReachedEnd();
		}
	}

	bool ScrollerReachedEnd() {
		// Content shorter than the viewport always counts as the end. Otherwise the end cell's
		// trailing position must lie within 700 of completeHeight, for example beyond 1300 for a
		// height of 2000.
		return percentage < 1 || myScroller.GetScrollPositionForCellViewIndex( myScroller.EndCellViewIndex, EnhancedScroller.CellViewPositionEnum.After ) > completeHeight - 700;
	}
	#endregion

	#region LOGICITEM


	public override void ClearAllStorydata() {
		// Setting Loaded to false also disables auto-scrolling and skips the reload;
		// lastAddedElementType and decisionsActive are kept as they are.
		_data.Clear();
		loopByIndex.Clear();
		totalContentHeight = 0;
		Loaded = false;
		myScroller.ClearAll();
	}

	#endregion
}
