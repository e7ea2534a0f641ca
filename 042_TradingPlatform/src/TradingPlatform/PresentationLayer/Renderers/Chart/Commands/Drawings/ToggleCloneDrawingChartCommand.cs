/*
 * Toggles clone mode on the chart's tools renderer and holds the chart until Dispose drops it,
 * after which Visible and Enabled report false. Undo and Redo re-run the same flip, because
 * toggling twice restores the earlier state. Cancelling forces clone mode off instead of flipping
 * it.
 */
using System;
using TradingPlatform.PresentationLayer.Drawings;
using TradingPlatform.PresentationLayer.Localization;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings;

public class ToggleCloneDrawingChartCommand : ILongRunningChartCommand, IChartCommand, IDisposable, IUndoRedo
{
	private Chart currentChart;

	public bool Visible => currentChart != null;

	public bool Enabled => currentChart != null;

	public string VisualName => g.pe.쓺쓃();

	public object Key => GetType();

	public ToggleCloneDrawingChartCommand(Chart chart)
	{
		currentChart = chart;
	}

	public void Execute()
	{
		currentChart.ToolsRenderer.CloneMode = !currentChart.ToolsRenderer.CloneMode;
	}

	public bool CancelExecuting(CancelReason reason)
	{
		currentChart.ToolsRenderer.CloneMode = false;
		return true;
	}

	public bool CanUndo()
	{
		// A null chart maps to true through ??, so the negation refuses undo both after Dispose
		// and while the chart is going to dispose.
		return !(currentChart?.GoingToDispose ?? true);
	}

	public void Undo()
	{
		Execute();
	}

	public bool CanRedo()
	{
		return !(currentChart?.GoingToDispose ?? true);
	}

	public void Redo()
	{
		Execute();
	}

	public void Dispose()
	{
		currentChart = null;
	}
}
