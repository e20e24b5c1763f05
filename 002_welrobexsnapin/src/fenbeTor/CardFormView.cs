/*
 * Wires a card control into a management console form view: on initialization it links the card
 * scope node, this view and its control to each other, copies the parent system node's overview
 * control onto the card node, and has the control load the card at the node's index.
 */
using System;

using Microsoft.ManagementConsole;

namespace fenbeTor
{
    public class CardFormView : FormView
    {
        CardControl cardControl = null;

        public CardFormView()
        {
        }

        protected override void OnInitialize(AsyncStatus status)
        {
            base.OnInitialize(status);
            setupCurrentCardContext();
        }

        public void setupCurrentCardContext()
        {
            // Stays 0 when the scope node is not a card node, so the control then loads the card
            // at index 0.
            int index = 0;

            // A null Control passes this cast and skips the card setup below; a control of another
            // type throws here.
            cardControl = (CardControl)Control;
            welrobexSnapIn.CardScopeNode cSN = ScopeNode as welrobexSnapIn.CardScopeNode;
            welrobexSnapIn.SystemScopeNode sSN = ScopeNode.Parent as welrobexSnapIn.SystemScopeNode;

            if (cSN != null)
            {
                index = cSN.Index;
                cSN.CardFormView = this;
                cSN.CardControl = this.cardControl;
                cSN.CardControl.CardScopeNode = cSN;

                if (sSN != null)
                {
                    cSN.SystemOverviewControl = sSN.SystemOverviewControl;
                }
            }

            if (cardControl != null)
            {
                cardControl.CardIndex = index;
                cardControl.setupCurrentCard();
                cardControl.populateCardProperties();
                Refresh();
            }
        }

        protected void Refresh()
        {
        }

        protected override void OnSelectionAction(Microsoft.ManagementConsole.Action action, AsyncStatus status)
        {
            // Method is called when an item is double clicked or Enter is pressed. Leave this as an empty method.
        }
    }
}
