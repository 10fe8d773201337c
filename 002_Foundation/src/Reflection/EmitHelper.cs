/*
 * Emits IL through a wrapped ILGenerator that converts the object on top of the stack to a given
 * type, unboxing value types and casting reference types.
 */
using System;
using System.Reflection.Emit;

namespace Foundation.Reflection
{
	public class EmitHelper
	{
		public EmitHelper(ILGenerator il)
		{
			this.Stack = il;
		}

		public ILGenerator Stack { get; private set; }

		public void CastObject(Type type)
		{
			if (type.IsValueType)
				Stack.Emit(OpCodes.Unbox, type);
			else
				Stack.Emit(OpCodes.Castclass, type);
		}
		public void CastObjectAndLoad(Type type)
		{
			if (type.IsValueType)
			{
				Stack.Emit(OpCodes.Unbox, type);
				// Unbox leaves only an address, so Ldobj copies the value itself onto the stack.
				Stack.Emit(OpCodes.Ldobj, type);
			}
			else
				Stack.Emit(OpCodes.Castclass, type);
		}
	}
}
