/*
 * Plays a story graph as a chat, with one content area per loop. GameLoopStack takes the start
 * nodes queued by StartLoop one at a time and runs GameLoop for each, which alternates
 * InterpretNode and InterpretEdge until no edge is chosen. InterpretNode resolves node commands,
 * offers choices through the content manager, and either replays a saved choice or waits for the
 * player. InterpretEdge moves currentNode on and posts the edge's lines, paced against
 * edgeStartTime. The fields currentNode, currentEdge, doingDowntime and playerDecision carry state
 * between these coroutines. While Game_Manager reports loading, coroutines are stepped with
 * MoveNext instead of being yielded, so they run up to their first yield without waiting for
 * frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Game_Loop : MonoBehaviour, I_Game_Loop
{
    public GUI_ContentManager ContentManager { get { return contentManager; } }

    /// <summary>
    /// Raised with the story identifier when play stops without a saved continuation: a loop ends
    /// with no edge, a new decision is shown, or a downtime begins.
    /// </summary>
    public static Action<string> onReachedNotSavedNode;
    /// <summary>
    /// Raised with the story identifier, the loop area id and the node identifier at the start of
    /// each InterpretNode; onReachedEdge does the same with the edge identifier in InterpretEdge.
    /// </summary>
    public static Action<string, int, string> onReachedNode;
    public static Action<string, int, string> onReachedEdge;

    private GUI_ContentManager contentManager;
    private Story_Holder story;
    private Game_Commands commandResolver;
    private Game_Ambients ambients;
    private ICommand storyEndCommand;

    private Story_Edge currentEdge;
    private Story_Node currentNode;
    private List<Story_Node> loopStack = new List<Story_Node>();

    /// <summary>
    /// Taken from the last interpreted node whose SessionNumber is not -1; a node with -1 leaves it
    /// unchanged.
    /// </summary>
    public int Session = 0;

    /// <summary>
    /// Index chosen for the pending decision; -1 means still waiting, and InternalWaitForDecision
    /// polls until it is 0 or more.
    /// </summary>
    private int decisionToHandle;
    /// <summary>
    /// Decision context stored by AddNewDecision, so that InternalWaitForDecision can map the
    /// chosen index to an edge later.
    /// </summary>
    private List<Story_Edge> allEdgesToHandle;
    private Story_Edge defaultEdgeToHandle;
    private Story_Node nodeToHandle;
    /// <summary>
    /// Set when a decision needs player input and cleared once InternalWaitForDecision has one.
    /// GameLoop checks it after a loading-time step to know it still has to wait.
    /// </summary>
    private bool playerDecision = false;
    /// <summary>
    /// Set by DoDowntime and cleared by InternalWaitForDownTime. GameLoop blocks on it, and
    /// InterpretNode takes the default edge instead of offering choices while it is set.
    /// </summary>
    private bool doingDowntime = false;
    /// <summary>
    /// Pacing stamp for messages. It starts from the save's last selection stamp and each message
    /// adds its wait time, so a message gets typing delay only while the stamp lies in the future.
    /// </summary>
    private DateTime edgeStartTime;

    public event Action OnSessionReachedUserDecision = () => { };
    public event Action OnSessionReachedDowntime = () => { };

    /// <summary>
    /// StartLoop has no effect until this runs, because this starts the GameLoopStack coroutine
    /// that consumes queued nodes.
    /// </summary>
    public void Init(Story_Holder story, GUI_ContentManager contentManager, Game_Commands commandResolver, Game_Ambients ambients)
    {
        this.story = story;
        this.contentManager = contentManager;
        this.commandResolver = commandResolver;
        this.ambients = ambients;

        storyEndCommand = new Story_End_Command(contentManager);

        StartCoroutine(GameLoopStack());
    }

    public void Update()
    {
        if (!ChannelSwiping.I.onMainChannel || Data_Options.I.IsActive)
            return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
        }
    }

    public void ExecuteStoryEnd()
    {
        storyEndCommand.Execute();
    }

    /// <summary>
    /// An empty startNode means the story's first node. An unknown identifier yields null from the
    /// holder, and then nothing is queued.
    /// </summary>
    public void StartLoop(string startNode = "")
    {

        Story_Node node = null;
        if (string.IsNullOrEmpty(startNode))
            node = story.GetFirstNode();
        else
            node = story.GetNodeByIdentifier(startNode);

        if (node == null)
            return;

        loopStack.Add(node);
    }

 #region Story

    /// <summary>
    /// Runs for the object's lifetime and processes queued start nodes in order. The head entry is
    /// removed only after its GameLoop finishes, so nodes queued meanwhile wait their turn instead
    /// of sharing the fields with a running loop.
    /// </summary>
    private IEnumerator GameLoopStack()
    {
        while (true)
        {
            yield return null;
            while (loopStack.Count > 0)
            {
                yield return StartCoroutine(GameLoop(loopStack[0]));
                loopStack.RemoveAt(0);
                yield return null;
            }
        }
    }

    private IEnumerator GameLoop(Story_Node startNode)
    {
        int loopID = contentManager.StartLoopArea();

        currentNode = startNode;
        edgeStartTime = Savegame.I.lastSelectionStamp;

        yield return null;
        while (currentNode != null)
        {
            if (Game_Manager.I.IsLoading)
            {
                // MoveNext runs InterpretNode synchronously. If it left a decision open, the loop
                // still has to wait here for the player before an edge can be followed.
                InterpretNode(loopID, currentNode).MoveNext();
                if (playerDecision)
                    yield return StartCoroutine(InternalWaitForDecision());
            }
            else
                yield return StartCoroutine(InterpretNode(loopID, currentNode));

            // A downtime started during the node holds the loop until its timer coroutine clears
            // the flag.
            if(doingDowntime)
            {
                yield return new WaitWhile(() => doingDowntime);
                yield return null;
            }

            // A null edge means the walk ends here: no choice was made, no default edge exists, or
            // a saved index matched no edge.
            if (currentEdge == null)
            {
                if (onReachedNotSavedNode != null)
                    onReachedNotSavedNode(this.story.identifier);
                break;
            }

            if (Game_Manager.I.IsLoading)
                InterpretEdge(loopID).MoveNext();
            else
                yield return StartCoroutine(InterpretEdge(loopID));
        }

        contentManager.EndLoopArea(loopID);
        yield return null;
    }

    #region Node

    private IEnumerator InterpretNode(int loopID, Story_Node node)
    {
        if (onReachedNode != null)
            onReachedNode(story.identifier, loopID, node.identifier);

        // Cleared first so that any early exit leaves it null, which GameLoop treats as the end of
        // this loop.
        currentEdge = null;

        #region BackLine
        int session = node.SessionNumber;
        if(session != -1)
        {
            Session = session;
            if(!Game_Manager.I.IsLoading)
                AppAnalytics.ReachedChapter(session);
        }
        #endregion

        #region Schischi
        if (node.hasSchischi && ambients != null)
            ambients.Resolve(node.schischi, node, loopID);
        #endregion

        #region Command
        if (node.hasCommand)
        {
            if (Game_Manager.I.IsLoading)
                InterpretCommandInNodes(node.command, node, loopID).MoveNext();
            else
                yield return StartCoroutine(InterpretCommandInNodes(node.command, node, loopID));
        }
        #endregion

        #region Edge
        Story_Edge defaultEdge;
        List <Story_Edge> allEdges = Game_NodeInterpreter.Interpret(node, commandResolver, ambients, loopID, out defaultEdge);

        // With no options, or during a downtime, the node continues on its default edge, which may
        // be null.
        if (allEdges.Count == 0 || doingDowntime)
        {
            currentEdge = defaultEdge;
            yield break;
        }

        Text_Localized[] texts = new Text_Localized[allEdges.Count];
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i] = allEdges[i].option.text;
        }

        // A saved choice of 0 or more is replayed instead of waiting for input.
        int savedDecision = Savegame.I.GetNextSave(story.identifier, node.identifier);
        if (savedDecision > -1)
        {
            contentManager.AddNewDecision(loopID, texts, savedDecision, node.decisionTime);
            edgeStartTime = Savegame.I.lastSelectionStamp;
            // An index equal to the option count stands for the default edge, but only when the
            // node has a positive decisionTime. With 3 options, saved 1 picks allEdges[1]; saved 3
            // with decisionTime 5 picks defaultEdge; saved 3 with decisionTime 0 leaves
            // currentEdge null, and the loop ends.
            if (savedDecision < allEdges.Count || (savedDecision == allEdges.Count && node.decisionTime > 0))
                currentEdge = savedDecision < allEdges.Count ? allEdges[savedDecision] : defaultEdge;
            yield break;
        }

        playerDecision = true;

        // While loading, the decision UI is added in one step and the session event fires.
        // GameLoop then waits through InternalWaitForDecision because playerDecision is set.
        if(Game_Manager.I.IsLoading)
        {
            AddNewDecision(loopID, texts, node, allEdges, defaultEdge).MoveNext();
            OnSessionReachedUserDecision();
        }
        else
        {
            yield return StartCoroutine(AddNewDecision(loopID, texts, node, allEdges, defaultEdge));
        }
        #endregion
    }

    /// <summary>
    /// The UI callback records the choice and saves it at once under the story and node
    /// identifiers, which is what a later GetNextSave replay reads.
    /// </summary>
    private IEnumerator AddNewDecision(int loopID, Text_Localized[] texts, Story_Node node, List<Story_Edge> allEdges, Story_Edge defaultEdge)
    {
        nodeToHandle = node;
        allEdgesToHandle = allEdges;
        defaultEdgeToHandle = defaultEdge;
        decisionToHandle = -1;
        contentManager.AddNewDecision(loopID, texts, (int id) => 
        {
            decisionToHandle = id;
            Savegame.I.SaveNode(story.identifier, node.identifier, decisionToHandle);
        }, true, node.decisionTime);

        if (onReachedNotSavedNode != null)
            onReachedNotSavedNode(this.story.identifier);

        // While loading, the waiting is left to GameLoop.
        if (Game_Manager.I.IsLoading)
            yield break;

        yield return StartCoroutine(InternalWaitForDecision());
    }

    /// <summary>
    /// Polls the save as well, so the wait ends either when the UI callback sets the index or when
    /// GetNextSave returns one.
    /// </summary>
    private IEnumerator InternalWaitForDecision()
    {
        while (decisionToHandle < 0)
        {
            decisionToHandle = Savegame.I.GetNextSave(story.identifier, nodeToHandle.identifier);
            yield return null;
        }

        playerDecision = false;
        ES_ScrollerController controller = contentManager as ES_ScrollerController;
        if (controller != null)
            controller.EndDecision(decisionToHandle, story.identifier);
        edgeStartTime = Savegame.I.lastSelectionStamp;
        // After the short pause, an index outside the option list, such as the count itself, maps
        // to the default edge.
        yield return new WaitForSeconds(0.1f);
        currentEdge = decisionToHandle < allEdgesToHandle.Count ? allEdgesToHandle[decisionToHandle] : defaultEdgeToHandle;
    }
    #endregion

    #region Commands
    /// <summary>
    /// Turns the node command's reaction into loop actions; a reaction not checked here has no
    /// effect.
    /// </summary>
    private IEnumerator InterpretCommandInNodes(string command, Story_Node node, int loopID)
    {
        Game_Commands.Reactions reaction = commandResolver.Resolve(command, node, loopID);

        if (reaction == Game_Commands.Reactions.downtime)
            DoDowntime(loopID, node);

        // A paywall also starts a downtime. If PaywallManager.Show returns false the node carries
        // on; otherwise the loop is broken.
        if (reaction == Game_Commands.Reactions.paywall)
        {
            DoDowntime(loopID, node);
            if (!PaywallManager.I.Show(Game_Manager.I.IsLoading))
                yield break;
            BreakLoop(loopID);
        }

        if (reaction == Game_Commands.Reactions.breakLoop)
        {
            BreakLoop(loopID);
            yield break;
        }

        if (reaction == Game_Commands.Reactions.storyEnded)
        {
            EndGame(loopID);
            yield break;
        }

        // Re-resolves the command every frame until the reaction changes; the node's edges are
        // computed only after this returns.
        while (reaction == Game_Commands.Reactions.waitForMinigameSuccess)
        {
            yield return null;
            reaction = commandResolver.Resolve(node.command, node, loopID);
            /// works because command can't be overwritten by other value then ""
        }
    }

    /// <summary>
    /// GameLoop's while condition tests currentNode, so clearing it stops the walk unless a later
    /// step assigns a node again. The end indicator marks the loop area as finished.
    /// </summary>
    private void BreakLoop(int loopID)
    {
        currentNode = null;

        contentManager.AddEndIndicator(loopID);
    }

    private void EndGame(int loopID)
    {
        BreakLoop(loopID);
        Savegame.I.GetNextSave("channel_1", string.Empty);
    }

    #endregion

    #region Downtime
    /// <summary>
    /// A saved value of 0 or more for this node means the downtime already ran, so only the busy
    /// and resumed texts are added. Otherwise the wait is registered with TimeManager using the
    /// node's waitTime and a notification text, and InternalWaitForDownTime clears doingDowntime
    /// once TimeManager reports it finished.
    /// </summary>
    private void DoDowntime(int loopID, Story_Node node)
    {
        contentManager.AddBusyText(loopID);

        if (Savegame.I.GetNextSave(story.identifier, node.identifier) >= 0)
        {
            contentManager.AddConnectionResumedText(loopID);
            return;
        }

        #region Channel
        doingDowntime = true;
        OnSessionReachedDowntime();
        #endregion
        if (onReachedNotSavedNode != null)
            onReachedNotSavedNode(this.story.identifier);
        TimeManager.I.AddWaitingTime(node.waitTime, story.identifier, node.identifier, GetDowntimeText(loopID));
        StartCoroutine(InternalWaitForDownTime(loopID, node));
    }

    private IEnumerator InternalWaitForDownTime(int loopID, Story_Node node)
    {
        yield return new WaitWhile(() => !TimeManager.I.FinishedDowntime(story.identifier, node.identifier));
        doingDowntime = false;
        contentManager.AddConnectionResumedText(loopID);
        // Stores 999 as the node's saved value, which DoDowntime's check of 0 or more treats as an
        // already finished downtime.
        Savegame.I.SaveNode(story.identifier, node.identifier, 999);
    }

    /// <summary>
    /// Picks the notification text in this order: the current node's own text, then the first line
    /// of the first default edge along the chain that has lines. If the chain reaches a null edge,
    /// the general fallback text is used.
    /// </summary>
    private Text_Container GetDowntimeText(int loopID)
    {
        Text_Container text = GeneralTranslationHolder.I.GetText("PushNotif_General_5");
        if (!currentNode.text.IsEmpty())
        {
            text = currentNode.text;
        }
        else
        {
            Story_Edge edge;
            Game_NodeInterpreter.Interpret(currentNode, commandResolver, ambients, loopID, out edge);
            if (edge != null)
            {
                while (edge.content == null || edge.content.lines == null || edge.content.lines.Count == 0)
                {
                    Game_NodeInterpreter.Interpret(story.GetNodeByIdentifier(edge.nextNodeIdentifier), commandResolver, ambients, loopID, out edge);
                    if (edge == null)
                        return text;
                }
                text = edge.content.lines[0].text;
            }
        }
        return text;
    }
    #endregion

    #region Edge
    /// <summary>
    /// currentNode moves to the edge's target before the lines run, so an EndGame during the lines
    /// can still clear it and stop GameLoop.
    /// </summary>
    private IEnumerator InterpretEdge(int loopID)
    {
        if (onReachedEdge != null)
            onReachedEdge(this.story.identifier, loopID, currentEdge.edgeIdentifier);

        currentNode = story.GetNodeByIdentifier(currentEdge.nextNodeIdentifier);

        foreach (Story_Line _line in currentEdge.content.lines)
        {
            if (_line.hasCommand)
            {
                Game_Commands.Reactions reaction = commandResolver.Resolve(_line.command, loopID);
                // skipLine drops the rest of this line, including its ambient and its text;
                // storyEnded stops processing the remaining lines.
                if (reaction == Game_Commands.Reactions.skipLine)
                    continue;
                else if (reaction == Game_Commands.Reactions.storyEnded)
                {
                    EndGame(loopID);
                    break;
                }
                // Channel switches are ignored while loading, so replaying saved progress does not
                // move the view.
                if (!Game_Manager.I.IsLoading)
                {
                    if (reaction == Game_Commands.Reactions.switchToChannel_2)
                        ChannelSwiping.I.SwitchChannel(false);
                    if (reaction == Game_Commands.Reactions.switchToChannel_1)
                        ChannelSwiping.I.SwitchChannel(true);
                }
            }
            if (_line.hasSchischi)
            {
                ambients.Resolve(_line.schischi, currentNode, loopID);
            }
            if (!_line.text.IsEmpty())
            {
                float textDuration = Story_TextSpeedCalculator.GetTextSpeed(_line.text.GetText());
                // An explicit line wait wins; otherwise it is the reading time plus one second,
                // and it is never under one second. Duration 2.5 with waitTime 0 gives 3.5;
                // waitTime 0.3 gives 1.
                float waitTime = _line.waitTime > 0 ? _line.waitTime : textDuration + 1;

                waitTime = Mathf.Max(waitTime, 1);
                if(Game_Manager.I.IsLoading)
                    HandleMessage(loopID, _line, waitTime, textDuration, true).MoveNext();
                else
                    yield return StartCoroutine(HandleMessage(loopID, _line, waitTime, textDuration, Game_Manager.I.ShouldFastSkipTexts()));
            }
        }
    }

    private IEnumerator HandleMessage(int loopID, Story_Line line, float waitTime, float textDuration, bool skipWaiting)
    {
        // Advances the pacing stamp by this line's wait. If the stamp was 10 s in the past and
        // waitTime is 3.5, it is still in the past, so the message gets no typing time and the
        // wait that follows ends at once.
        edgeStartTime = edgeStartTime.AddSeconds(waitTime);

        if(edgeStartTime.CompareTo(DateTime.Now) <= 0 || skipWaiting)
            textDuration = 0;
        contentManager.AddNewMessage(loopID, line.text, textDuration);

        if(!skipWaiting)
            yield return StartCoroutine( ShowWritingSymbol(loopID, textDuration));
    }

    /// <summary>
    /// The indicator runs as a separate coroutine; only the wait until real time reaches
    /// edgeStartTime is awaited.
    /// </summary>
    private IEnumerator ShowWritingSymbol(int loopID, float textDuration)
    {
        StartCoroutine(ToggleIndicator(textDuration, loopID));

        yield return new WaitWhile(() => edgeStartTime.CompareTo(DateTime.Now) > 0);
    }

    /// <summary>
    /// Shows the typing indicator after half a second and keeps it on for the text's duration.
    /// </summary>
    private IEnumerator ToggleIndicator(float time, int loopID)
    {
        yield return new WaitForSeconds(0.5f);
        contentManager.ToggleWritingIndicator(loopID, true);

        yield return new WaitForSeconds(time);
        contentManager.ToggleWritingIndicator(loopID, false);
    }
    #endregion

    #endregion

    #region ContentMngr
    /// <summary>
    /// Only has an effect when the content manager is an ES_ScrollerController.
    /// </summary>
    public void LoadOnAddingItem()
    {
        ES_ScrollerController controller = contentManager as ES_ScrollerController;
        if (controller != null)
        {
            controller.Loaded = true;
        }
    }

    public void DisableLoadOnAddingItem()
    {
        ES_ScrollerController controller = contentManager as ES_ScrollerController;
        if (controller != null)
        {
            controller.Loaded = false;
        }
    }
    #endregion

    #region Break
    /// <summary>
    /// Stops every coroutine on this object, including GameLoopStack and any downtime wait. It then
    /// clears the queued and current state and restarts GameLoopStack, so later StartLoop calls
    /// still run.
    /// </summary>
    public void Break()
    {
        StopAllCoroutines();
        loopStack.Clear();
        currentEdge = null;
        currentNode = null;
        StartCoroutine(GameLoopStack());
    }

    /// <summary>
    /// If the current node's command resolves to downtime, its waiting time is registered with
    /// TimeManager, using loop id -1 for the resolve and for GetDowntimeText.
    /// </summary>
    public void OnSessionEnded()
    {
        if (currentNode == null)
            return;

        #region WaitingTimes
        if (commandResolver.Resolve(currentNode.command, currentNode, -1) == Game_Commands.Reactions.downtime)
            TimeManager.I.AddWaitingTime(currentNode.waitTime, story.identifier, currentNode.identifier, GetDowntimeText(-1));
        #endregion
    }

    #region ClearData
    public void ClearAllStorydata()
    {
        contentManager.ClearAllStorydata();
    }
    #endregion
    #endregion
}
