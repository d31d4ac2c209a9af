using System;
using System.Collections;

namespace drasalix.helix {
	/// <summary>
	/// A linear expression over the variables of one axis.
	/// </summary>
	class Expression {
		internal ArrayList variables = new ArrayList();
		internal ArrayList factors = new ArrayList();
		internal double constant;

		internal static Expression of(int variable) {
			return new Expression().plus(variable, 1);
		}

		internal static Expression of(double constant) {
			Expression expression = new Expression();
			expression.constant = constant;
			return expression;
		}

		internal Expression plus(int variable, double factor) {
			variables.Add(variable);
			factors.Add(factor);
			return this;
		}

		internal Expression plus(Expression expression, double factor) {
			for (int i = 0; i < expression.variables.Count; i++) {
				plus((int)expression.variables[i], factor * (double)expression.factors[i]);
			}
			constant += factor * expression.constant;
			return this;
		}

		internal Expression plus(double value) {
			constant += value;
			return this;
		}

		internal double value(double[] x) {
			double sum = constant;
			for (int i = 0; i < variables.Count; i++) {
				sum += (double)factors[i] * x[(int)variables[i]];
			}
			return sum;
		}
	}

	/// <summary>
	/// A weighted least-squares solve over one axis with hard lower bounds, by an active set:
	/// the active bounds are held as equations of their weight (STRONG unless set lower). The
	/// weights rank the rules: HOLD and STRONG for lengths that must hold, FIRM for a spring's
	/// rest while the preferred size is sought, WEAK times STRONG for a bar's fixed lengths,
	/// 1/flexibility for springs, GIVING times STRONG for a collapsed component's trailing gaps,
	/// FAINT times STRONG for a bar's other lengths, WEAK times 1/flexibility for a bar's springs,
	/// and a faint pull of every variable to its anchor so that a variable nothing places stays
	/// where it was.
	/// </summary>
	class AxisSolver {
		internal const double HOLD = 1e11;
		internal const double STRONG = 1e10;
		internal const double FIRM = 1e8;
		internal const double WEAK = 1e-6;
		internal const double GIVING = 1e-12;
		internal const double FAINT = 1e-15;
		const double ANCHOR = 1e-10;

		internal class Rule {
			internal Expression expression;
			internal double target;
			internal double weight;
			internal object tag;
		}

		ArrayList anchors = new ArrayList();
		ArrayList equations = new ArrayList();
		ArrayList bounds = new ArrayList();

		internal int addVariable(double anchor) {
			anchors.Add(anchor);
			return anchors.Count - 1;
		}

		internal Rule equal(Expression expression, double target, double weight, object tag) {
			Rule rule = new Rule();
			rule.expression = expression;
			rule.target = target;
			rule.weight = weight;
			rule.tag = tag;
			equations.Add(rule);
			return rule;
		}

		internal Rule atLeast(Expression expression, double minimum, object tag) {
			Rule rule = new Rule();
			rule.expression = expression;
			rule.target = minimum;
			rule.weight = STRONG;
			rule.tag = tag;
			bounds.Add(rule);
			return rule;
		}

		internal ICollection getEquations() {
			return equations;
		}

		internal ICollection getBounds() {
			return bounds;
		}

		/// <summary>
		/// Adds the most violated bound, or else drops an active bound that pulls the wrong way,
		/// until neither is left.
		/// </summary>
		internal double[] solve() {
			bool[] active = new bool[bounds.Count];
			double[] x = leastSquares(active);
			for (int step = 0; step < 4 * bounds.Count + 8; step++) {
				int worst = -1;
				double worstViolation = 1e-6;
				int release = -1;
				double strongestPull = -1e-9;
				for (int i = 0; i < bounds.Count; i++) {
					Rule bound = (Rule)bounds[i];
					double shortfall = bound.target - bound.expression.value(x);
					if (!active[i] && shortfall > worstViolation) {
						worst = i;
						worstViolation = shortfall;
					} else if (active[i] && shortfall < strongestPull) {
						release = i;
						strongestPull = shortfall;
					}
				}
				if (worst >= 0) {
					active[worst] = true;
				} else if (release >= 0) {
					active[release] = false;
				} else {
					break;
				}
				x = leastSquares(active);
			}
			return x;
		}

		/// <summary>
		/// Householder QR on the rows scaled by the square roots of their weights, heaviest first.
		/// </summary>
		double[] leastSquares(bool[] active) {
			ArrayList rules = new ArrayList(equations);
			for (int i = 0; i < bounds.Count; i++) {
				if (active[i]) {
					rules.Add(bounds[i]);
				}
			}
			Rule[] sorted = (Rule[])rules.ToArray(typeof(Rule));
			double[] weights = new double[sorted.Length];
			for (int i = 0; i < sorted.Length; i++) {
				weights[i] = -sorted[i].weight;
			}
			Array.Sort(weights, sorted);
			int n = anchors.Count;
			int m = sorted.Length + n;
			double[,] a = new double[m, n + 1];
			for (int r = 0; r < sorted.Length; r++) {
				double scale = Math.Sqrt(sorted[r].weight);
				Expression expression = sorted[r].expression;
				for (int i = 0; i < expression.variables.Count; i++) {
					a[r, (int)expression.variables[i]] += scale * (double)expression.factors[i];
				}
				a[r, n] = scale * (sorted[r].target - expression.constant);
			}
			double anchorScale = Math.Sqrt(ANCHOR);
			for (int i = 0; i < n; i++) {
				a[sorted.Length + i, i] = anchorScale;
				a[sorted.Length + i, n] = anchorScale * (double)anchors[i];
			}
			double[] diagonal = new double[n];
			for (int k = 0; k < n; k++) {
				double norm = 0;
				for (int i = k; i < m; i++) {
					norm += a[i, k] * a[i, k];
				}
				norm = Math.Sqrt(norm);
				double alpha = a[k, k] > 0 ? -norm : norm;
				diagonal[k] = alpha;
				a[k, k] -= alpha;
				double lengthSq = 0;
				for (int i = k; i < m; i++) {
					lengthSq += a[i, k] * a[i, k];
				}
				if (lengthSq == 0) {
					continue;
				}
				for (int j = k + 1; j <= n; j++) {
					double dot = 0;
					for (int i = k; i < m; i++) {
						dot += a[i, k] * a[i, j];
					}
					double factor = 2 * dot / lengthSq;
					for (int i = k; i < m; i++) {
						a[i, j] -= factor * a[i, k];
					}
				}
			}
			double[] x = new double[n];
			for (int k = n - 1; k >= 0; k--) {
				double sum = a[k, n];
				for (int j = k + 1; j < n; j++) {
					sum -= a[k, j] * x[j];
				}
				x[k] = sum / diagonal[k];
			}
			return x;
		}
	}
}
