/*
 * Builds the editable settings of one alert condition (left operand, comparison and right operand)
 * and writes edits back into the expression. The Settings getter fills selectors from
 * Context.AvailableOperands and Context.Factory. It also adds per-operand setting groups, a button
 * that opens a plugin for an operand's remaining settings, and a delete action. The setter reads
 * the edited values and sends group changes to handlers that find, initialize and install a new
 * operand. Right-side choices depend on the left operand's data type, so the left side is
 * processed first in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.Expressions;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers.Builders;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers.Extensions;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers.ExpressionControllers.Models;

namespace AlertsManagerPanel.Business;
public class AlertMonitorExpressionBuilder : ExpressionBuilder
{
    public AlertMonitorExpressionBuilder(IExpression expression, ExpressionContainerViewControllerContext context) : base(expression, context)
    {
    }
    public override IList<SettingItem> Settings
    {
        get
        {
            var result = new List<SettingItem>();
            // Left group choices are the distinct groups of operands allowed on the left side, and
            // the current left group is the selected value.
            result.Add(new SettingItemSelector(a.m.쓭(),
                Expression.LeftOperand.Group,
                Context.AvailableOperands.Where(x => x.IsSuitableForLeftSide()).Select(x => x.Group).Distinct().ToList(),
                0));
            OperandSettingsSetter(result, Expression.LeftOperand, a.m.쒖());

            // Conditions are offered and stored as description strings. The list depends on the
            // left operand's data type, so a change of left operand can change which conditions
            // appear.
            result.Add(new SettingItemSelector(a.m.쓶(),
                Expression.Condition.GetDescription(),
                Context.Factory.GetAvailableConditions(Expression.LeftOperand.DataType).Select(x => x.GetDescription()).ToList(),//conditions as dropdown
                0));

            // Right group choices keep only groups that have an operand suited to the left
            // operand's data type, so this selector must be built after the left side is known.
            result.Add(new SettingItemSelector(a.m.쓂(),
                Expression.RightOperand.Group,
                Context.AvailableOperands.Where(x => x.IsSuitableForRightSide(Expression.LeftOperand.DataType)).Select(x => x.Group).Distinct().ToList(),
                0));
            OperandSettingsSetter(result, Expression.RightOperand, a.m.쒽());

            // Delete action: the callback raises OnRemoved and returns true.
            result.Add(new SettingItemIconedAction(a.m.쓨(), e =>
            {
                OnRemoved();
                return true;
            }, 0)
            {
                IconType = SettingItemIconedActionType.Delete,
            });
            return result;
        }
        set
        {
            // The left group is applied first because the right-side handler below filters on
            // Expression.LeftOperand.DataType, which this step may change.
            if (value.TryGetValue(a.m.쓭(), out string result))
                OperandChangeHandler(result);

            // Edited left settings are written onto the current left operand, which is then
            // installed again through ChangeLeftOperand.
            if (value.TryGetValue(a.m.쒎(), out IList<SettingItem> resultLeft))
            {
                Expression.LeftOperand.Settings = resultLeft;
                ChangeLeftOperand(Expression.LeftOperand);
            }

            // condition keeps its default until parsing succeeds, so a description that does not
            // parse leaves Expression.Condition unchanged.
            ExpressionOperandCondition condition = default;
            if (value.TryGetValue(a.m.쓶(), out string conditionValue) && conditionValue.TryParseDescription(ref condition))
            {
                Expression.Condition = condition;
            }

            if (value.TryGetValue(a.m.쓂(), out string resultRightGroup))
                OperandRightChangeHandler(resultRightGroup);
            if (value.TryGetValue(a.m.쓔(), out IList<SettingItem> resultRight))
                Expression.RightOperand.Settings = resultRight;
        }
    }
    /// <summary>
    /// Runs the callback at once on the calling thread. A null callback makes this a no-op.
    /// </summary>
    public override void Build(Action callback)
    {
        if (callback == null)
            return;
        callback();
    }
    /// <summary>
    /// Picks the first available operand that accepts the chosen group on the left, and ignores a
    /// group that no operand accepts. An operand implementing IInitializable receives the context
    /// before it is installed.
    /// </summary>
    private void OperandChangeHandler(string result)
    {
        var operand = Context.AvailableOperands.FirstOrDefault(x => x.IsSuitableForLeftSide(result));
        if (operand == null)
            return;

        if (operand is IInitializable initializable)
            initializable.Initialize(Context);
        ChangeLeftOperand(operand);
    }
    /// <summary>
    /// Keeps the right operand's group stable when candidates are rebuilt. For example, if the
    /// current right operand's group is also in operands, the first operand of that group is
    /// chosen. Otherwise, or when there is no right operand, the base selection decides.
    /// </summary>
    protected override IExpressionOperand? SelectRightOperand(List<IExpressionOperand> operands)
    {
        IExpressionOperand? result = null;
        if (Expression.RightOperand != null)
        {
            result = operands.FirstOrDefault(x => x.Group.Equals(Expression.RightOperand.Group));
        }
        result ??= base.SelectRightOperand(operands);
        return result;
    }
    /// <summary>
    /// Adds up to two items for one operand: a group of its main settings when the factory returns
    /// any, and a button when the operand has more settings than the main ones.
    /// </summary>
    private void OperandSettingsSetter(List<SettingItem> settingItems, IExpressionOperand operand, string title)
    {
        var operandSettings = Context.Factory.GetMainSettings(operand);
        var settings = operand.Settings;
        if (operandSettings.Any())
        {
            settingItems.Add(new SettingItemGroup($"{title}{a.m.쒝()}", operandSettings, 0));
        }
        // For example, 5 operand settings against 3 main ones adds the button, while equal counts
        // add none.
        if (settings.Count > operandSettings.Count)
        {
            settingItems.Add(new SettingItemIconedAction($"{title}{a.m.쓦()}", e =>
            {
                IApplication application = Application.Instance;

                // Opens a plugin with a wrapper around the operand, carrying
                // OperandSettingChangeHandler as its change callback, plus the operand's title.
                // The marker joins this builder's hash code with the title, so the left and right
                // buttons of one builder get different markers.
                application.SendCommand(new ApplicationCommandOpenPlugin()
                {
                    Marker = $"{GetHashCode()}:{title}",
                    Name = a.m.쒩(),
                    Parameters = new PluginParameters()
                        .Add(a.m.쓉(), new ExpressionOperandSettingWrapper(operand, OperandSettingChangeHandler))
                        .Add(a.m.쒘(), operand.Title)
                });
                return true;
            },
            0)
            {
                IconType = SettingItemIconedActionType.Setting
            });
        }
    }
    /// <summary>
    /// Works like OperandChangeHandler, but the match must also suit the left operand's current
    /// data type.
    /// </summary>
    private void OperandRightChangeHandler(string result)
    {
        var operand = Context.AvailableOperands.FirstOrDefault(x => x.IsSuitableForRightSide(Expression.LeftOperand.DataType, result));
        if (operand == null)
            return;

        if (operand is IInitializable initializable)
            initializable.Initialize(Context);

        ChangeRightOperand(operand);
    }
}
