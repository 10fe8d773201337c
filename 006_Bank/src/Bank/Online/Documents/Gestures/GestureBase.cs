/*
 * Abstract gesture that ties a CommandBase to navigation settings: a scope, an optional scope
 * target and a nullable animated flag. Subclasses such as TapGesture add gesture-specific fields.
 */
using Bank.Online.Documents.Commands;
using Enterprise.Serialization;
using System;

namespace Bank.Online.Documents.Gestures
{
    [DataRoot("gesture")]
    public abstract class GestureBase
    {
        [DataProperty("command", DataSetType.Key)]
        public CommandBase Command { get; set; }

        [DataProperty("scope")]
        public NavigationScope Scope { get; set; }

        [DataProperty("scope_target")]
        public String ScopeTarget { get; set; }

        [DataProperty("animated")]
        public Boolean? Animated { get; set; }

        protected GestureBase()
            : base()
        {
        }
    }
}
