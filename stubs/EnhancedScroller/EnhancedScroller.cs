// Stand-in for EnhancedScroller (EnhancedUI.EnhancedScroller): a recycling list view. ReloadData asks
// its delegate for the number of cells and their sizes; the cells inside the visible window
// (the scroller's RectTransform height from the scroll position) are asked from the delegate
// (GetCellView) and kept, in data order, as children of its "Container" object; cells leaving the
// window are recycled (inactive, under "Recycled") and reused by GetCellView for the same prefab.
// JumpToDataIndex moves the scroll position at once or over time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
	public delegate void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView);
	public delegate void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition);

	public interface IEnhancedScrollerDelegate
	{
		int GetNumberOfCells(EnhancedScroller scroller);
		float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
		EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
	}

	public class EnhancedScrollerCellView : MonoBehaviour
	{
		[NonSerialized] public bool active;

		public virtual void RefreshCellView() { }
	}

	public class EnhancedScroller : MonoBehaviour
	{
		public enum TweenType { immediate, easeInOutQuad }
		public enum CellViewPositionEnum { Before, After }

		public float spacing;
		public RectOffset padding = new RectOffset();

		[NonSerialized] public CellViewVisibilityChangedDelegate cellViewVisibilityChanged;
		[NonSerialized] public ScrollerScrolledDelegate scrollerScrolled;
		[field: NonSerialized] public IEnhancedScrollerDelegate Delegate { get; set; }

		[NonSerialized] RectTransform container;
		[NonSerialized] Transform recycledParent;
		[NonSerialized] List<float> offsets = new List<float>();
		[NonSerialized] List<float> sizes = new List<float>();
		[NonSerialized] SortedDictionary<int, EnhancedScrollerCellView> activeViews = new SortedDictionary<int, EnhancedScrollerCellView>();
		[NonSerialized] List<EnhancedScrollerCellView> recycled = new List<EnhancedScrollerCellView>();
		[NonSerialized] Dictionary<EnhancedScrollerCellView, EnhancedScrollerCellView> prefabOf = new Dictionary<EnhancedScrollerCellView, EnhancedScrollerCellView>();
		[NonSerialized] float contentSize, scrollPosition;
		[NonSerialized] int endIndex;
		[NonSerialized] bool jumping;
		[NonSerialized] float jumpFrom, jumpTo, jumpTime, jumpDuration;
		[NonSerialized] Action jumpComplete;

		public int EndCellViewIndex { get { return endIndex; } }

		/// <summary>
		/// Only vertical scrolling exists here: the viewport is always the height of the scroller's
		/// RectTransform, while EnhancedScroller can also scroll horizontally.
		/// </summary>
		float ViewportSize { get { return GetComponent<RectTransform>().rect.height; } }
		float ScrollSize { get { return Math.Max(0f, contentSize - ViewportSize); } }

		public void ReloadData(float scrollPositionFactor = 0f)
		{
			EnsureContainer();
			foreach (int i in new List<int>(activeViews.Keys)) Recycle(i);
			offsets.Clear();
			sizes.Clear();
			int count = Delegate == null ? 0 : Delegate.GetNumberOfCells(this);
			float at = padding.top;
			for (int i = 0; i < count; i++)
			{
				float size = Delegate.GetCellViewSize(this, i);
				offsets.Add(at);
				sizes.Add(size);
				at += size + (i < count - 1 ? spacing : 0f);
			}
			contentSize = at + padding.bottom;
			container.sizeDelta = new Vector2(container.sizeDelta.x, contentSize);
			SetScrollPosition(scrollPositionFactor * ScrollSize, true);
		}

		public void RefreshActiveCellViews()
		{
			foreach (EnhancedScrollerCellView view in new List<EnhancedScrollerCellView>(activeViews.Values)) view.RefreshCellView();
		}

		// A recycled view made from this prefab, else a new copy of it; either is active under the container.
		public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
		{
			EnsureContainer();
			// Recycled views are matched here by the prefab they were made from, while
			// EnhancedScroller matches them by the cell view's cellIdentifier.
			EnhancedScrollerCellView view = recycled.Find(v => v != null && prefabOf[v] == cellPrefab);
			if (view != null)
			{
				recycled.Remove(view);
				view.transform.SetParent(container, false);
			}
			else
			{
				GameObject go = Instantiate(cellPrefab.gameObject, container, false);
				view = go.GetComponent<EnhancedScrollerCellView>();
				prefabOf[view] = cellPrefab;
			}
			view.gameObject.SetActive(true);
			return view;
		}

		public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0f, float cellOffset = 0f, bool useSpacing = true,
			TweenType tweenType = TweenType.immediate, float tweenTime = 0f, Action jumpComplete = null)
		{
			if (sizes.Count == 0) return;
			dataIndex = Math.Min(Math.Max(dataIndex, 0), sizes.Count - 1);
			// UseSpacing is ignored here, unlike EnhancedScroller, where it decides whether
			// spacing counts in the jump position.
			float target = offsets[dataIndex] + cellOffset * sizes[dataIndex] - scrollerOffset * ViewportSize;
			target = Math.Min(Math.Max(target, 0f), ScrollSize);
			StopJumping();
			if (tweenType == TweenType.immediate || tweenTime <= 0f)
			{
				SetScrollPosition(target, false);
				jumpComplete?.Invoke();
				return;
			}
			jumping = true;
			jumpFrom = scrollPosition;
			jumpTo = target;
			jumpTime = 0f;
			jumpDuration = tweenTime;
			this.jumpComplete = jumpComplete;
		}

		public void StopJumping()
		{
			jumping = false;
		}

		public float GetScrollPositionForCellViewIndex(int cellViewIndex, CellViewPositionEnum insertPosition)
		{
			if (sizes.Count == 0) return 0f;
			int i = Math.Min(Math.Max(cellViewIndex, 0), sizes.Count - 1);
			return insertPosition == CellViewPositionEnum.Before ? offsets[i] : offsets[i] + sizes[i];
		}

		public void ClearAll()
		{
			StopJumping();
			foreach (EnhancedScrollerCellView view in activeViews.Values) Destroy(view.gameObject);
			foreach (EnhancedScrollerCellView view in recycled) Destroy(view.gameObject);
			activeViews.Clear();
			recycled.Clear();
			prefabOf.Clear();
			offsets.Clear();
			sizes.Clear();
			contentSize = 0f;
			scrollPosition = 0f;
			endIndex = 0;
		}

		void Update()
		{
			if (!jumping) return;
			jumpTime += Time.unscaledDeltaTime;
			float p = Math.Min(1f, jumpTime / jumpDuration);
			float e = p < 0.5f ? 2 * p * p : 1 - (-2 * p + 2) * (-2 * p + 2) / 2;
			SetScrollPosition(jumpFrom + (jumpTo - jumpFrom) * e, false);
			if (p >= 1f && jumping)
			{
				jumping = false;
				jumpComplete?.Invoke();
			}
		}

		void EnsureContainer()
		{
			if (container != null) return;
			var go = new GameObject("Container", typeof(RectTransform));
			go.transform.SetParent(transform, false);
			container = go.GetComponent<RectTransform>();
			var holder = new GameObject("Recycled");
			holder.transform.SetParent(transform, false);
			holder.SetActive(false);
			recycledParent = holder.transform;
		}

		void SetScrollPosition(float value, bool always)
		{
			value = Math.Min(Math.Max(value, 0f), ScrollSize);
			bool changed = value != scrollPosition;
			scrollPosition = value;
			container.anchoredPosition = new Vector2(container.anchoredPosition.x, value);
			UpdateVisibleCells();
			if (changed || always)
			{
				float size = ScrollSize;
				scrollerScrolled?.Invoke(this, new Vector2(0f, size > 0f ? 1f - value / size : 1f), value);
			}
		}

		void UpdateVisibleCells()
		{
			int first = -1, last = -1;
			float top = scrollPosition, bottom = scrollPosition + ViewportSize;
			for (int i = 0; i < sizes.Count; i++)
			{
				if (offsets[i] + sizes[i] < top || offsets[i] > bottom) continue;
				if (first < 0) first = i;
				last = i;
			}
			foreach (int i in new List<int>(activeViews.Keys))
				if (i < first || i > last) Recycle(i);
			endIndex = Math.Max(last, 0);
			if (first < 0 || Delegate == null) return;
			for (int i = first; i <= last; i++)
			{
				if (activeViews.ContainsKey(i)) continue;
				EnhancedScrollerCellView view = Delegate.GetCellView(this, i, i);
				RectTransform rt = view.GetComponent<RectTransform>();
				if (rt != null)
				{
					rt.anchoredPosition = new Vector2(padding.left, -offsets[i]);
					rt.sizeDelta = new Vector2(rt.sizeDelta.x, sizes[i]);
				}
				view.active = true;
				activeViews[i] = view;
				cellViewVisibilityChanged?.Invoke(view);
			}
			int sibling = 0;
			foreach (EnhancedScrollerCellView view in activeViews.Values) view.transform.SetSiblingIndex(sibling++);
		}

		void Recycle(int dataIndex)
		{
			EnhancedScrollerCellView view = activeViews[dataIndex];
			activeViews.Remove(dataIndex);
			view.active = false;
			cellViewVisibilityChanged?.Invoke(view);
			view.gameObject.SetActive(false);
			view.transform.SetParent(recycledParent, false);
			recycled.Add(view);
		}
	}
}
