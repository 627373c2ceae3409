/*
 * Turns an infix arithmetic expression into a postfix list with the shunting-yard method, then
 * evaluates that list. GetCalcStack emits floats for numbers, strings for names and chars for
 * operators; Calc pushes the numbers, resolves each name through the ValueGetter, and applies the
 * operators on a value stack. A leading or post-operator minus becomes '~' (negate), and a plus in
 * that position is dropped.
 */
using System.Collections;

public static class CalcExpression {

	public delegate float ValueGetter(string name);

	/// <summary>
	/// '(' and any unlisted char rank 0, below every operator, so the popping loop below stops at
	/// an open bracket.
	/// </summary>
	static int Priority(char op) {
		if (op == '~') return 3;
		if (op == '*' || op == '/') return 2;
		if (op == '+' || op == '-') return 1;
		return 0;
	}

	public static ArrayList GetCalcStack(string expression) {
		ArrayList output = new ArrayList();
		Stack ops = new Stack();
		// True after a value or ')'; it decides whether '-' is binary or unary. "-a*2" gives '~',
		// then '*' pops it (3 >= 2), so the output is a ~ 2 *, which is (-a)*2.
		bool operand = false;
		int i = 0;
		while (i < expression.Length) {
			char c = expression[i];
			if (char.IsWhiteSpace(c)) {
				i++;
			} else if (char.IsDigit(c) || c == '.') {
				int start = i;
				while (i < expression.Length && (char.IsDigit(expression[i]) || expression[i] == '.')) i++;
				// InvariantCulture keeps '.' as the decimal point whatever the device locale.
				output.Add(float.Parse(expression.Substring(start, i - start), System.Globalization.CultureInfo.InvariantCulture));
				operand = true;
			} else if (char.IsLetter(c)) {
				int start = i;
				while (i < expression.Length && char.IsLetterOrDigit(expression[i])) i++;
				output.Add(expression.Substring(start, i - start));
				operand = true;
			} else if (c == '(') {
				ops.Push(c);
				operand = false;
				i++;
			} else if (c == ')') {
				while ((char)ops.Peek() != '(') output.Add(ops.Pop());
				ops.Pop();
				operand = true;
				i++;
			} else {
				char op = (!operand && c == '-') ? '~' : c;
				if (!operand && op == '+') { i++; continue; }
				// binary operators are left-associative, unary minus is right-associative
				while (op != '~' && ops.Count > 0 && Priority((char)ops.Peek()) >= Priority(op)) output.Add(ops.Pop());
				ops.Push(op);
				operand = false;
				i++;
			}
		}
		while (ops.Count > 0) output.Add(ops.Pop());
		return output;
	}

	public static float Calc(ArrayList stack, ValueGetter getValue) {
		Stack values = new Stack();
		foreach (object item in stack) {
			if (item is float) {
				values.Push(item);
			} else if (item is string) {
				values.Push(getValue((string)item));
			} else if ((char)item == '~') {
				// '~' takes one value; every other operator takes two, where b was pushed last and
				// is the right operand: "8-2" becomes 8 2 -, so a=8, b=2 and the result is 6. Any
				// char besides + - * falls to division.
				values.Push(-(float)values.Pop());
			} else {
				float b = (float)values.Pop();
				float a = (float)values.Pop();
				switch ((char)item) {
					case '+': values.Push(a + b); break;
					case '-': values.Push(a - b); break;
					case '*': values.Push(a * b); break;
					default: values.Push(a / b); break;
				}
			}
		}
		return (float)values.Pop();
	}
}
