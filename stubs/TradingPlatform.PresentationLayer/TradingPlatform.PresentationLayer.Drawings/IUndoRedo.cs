// Stand-in for the trading platform's API: an action on the drawings that can be undone and redone.
namespace TradingPlatform.PresentationLayer.Drawings
{
    public interface IUndoRedo
    {
        bool CanUndo();

        void Undo();

        bool CanRedo();

        void Redo();
    }
}
