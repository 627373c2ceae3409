using UnityEngine;

/// <summary>
/// Bundles four integer resource counts and gives them component-wise arithmetic and comparisons.
/// Addition, subtraction and scaling act on each count alone. Every comparison holds only when it
/// holds for all four counts, so two mixed bundles can be neither greater, less nor equal.
/// </summary>
public struct ChrisResource {
	public int snow;
	public int tree; 
	public int gingerbread;
	public int hat;
	
	public ChrisResource(int snow, int tree, int gingerbread, int hat){
		this.snow = snow;
		this.tree = tree;
		this.gingerbread = gingerbread;
		this.hat = hat;
	}
	
	public static ChrisResource operator +(ChrisResource r1, ChrisResource r2){
		return new ChrisResource(r1.snow + r2.snow, r1.tree + r2.tree, r1.gingerbread + r2.gingerbread, r1.hat + r2.hat);
	}
	
	public static ChrisResource operator -(ChrisResource r1, ChrisResource r2){
		return new ChrisResource(r1.snow - r2.snow, r1.tree - r2.tree, r1.gingerbread - r2.gingerbread, r1.hat - r2.hat);
	}
	
	/// <summary>
	/// Strict on every count: (5,1,1,1) &gt; (3,2,0,0) is false, and so is &lt;.
	/// </summary>
	public static bool operator > (ChrisResource r1,ChrisResource r2){
		if(r1.snow > r2.snow && r1.tree > r2.tree && r1.gingerbread > r2.gingerbread && r1.hat > r2.hat){
			return true;
		}else{
			return false;
		}
	}
	
	public static bool operator <(ChrisResource r1,ChrisResource r2){
		if(r1.snow < r2.snow && r1.tree < r2.tree && r1.gingerbread < r2.gingerbread && r1.hat < r2.hat){
			return true;
		}else{
			return false;
		}
	}
	
	public static bool operator ==(ChrisResource r1, ChrisResource r2){
		if(r1.snow == r2.snow && r1.tree == r2.tree && r1.gingerbread == r2.gingerbread && r1.hat == r2.hat){
			return true;
		}else{
			return false;
		}
	}
	
	/// <summary>
	/// Needs each count to be at least as large; (3,2,0,0) &gt;= (3,1,0,0) is true, though &gt; is
	/// false.
	/// </summary>
	public static bool operator >=(ChrisResource r1, ChrisResource r2){
		if(r1.snow >= r2.snow && r1.tree >= r2.tree && r1.gingerbread >= r2.gingerbread && r1.hat >= r2.hat){
			return true;
		}else{
			return false;
		}
	}
	
	public static bool operator <=(ChrisResource r1, ChrisResource r2){
		if(r1.snow <= r2.snow && r1.tree <= r2.tree && r1.gingerbread <= r2.gingerbread && r1.hat <= r2.hat){
			return true;
		}else{
			return false;
		}
	}
	
	/// <summary>
	/// Exact negation of ==: true as soon as any one count differs.
	/// </summary>
	public static bool operator !=(ChrisResource r1, ChrisResource r2){
		if(r1.snow == r2.snow && r1.tree == r2.tree && r1.gingerbread == r2.gingerbread && r1.hat == r2.hat){
			return false;
		}else{
			return true;
		}
	}
	
	public static ChrisResource operator *(ChrisResource r, int num){
		return new ChrisResource(r.snow * num, r.tree * num, r.gingerbread * num, r.hat * num);
	}
	
	/// <summary>
	/// Each scaled count is cast to int, truncating toward zero: (5,3,1,0) * 0.5 gives (2,1,0,0),
	/// and -3 * 0.5 gives -1.
	/// </summary>
	public static ChrisResource operator *(ChrisResource r, double rate){
		return new ChrisResource((int)(r.snow * rate), (int)(r.tree * rate), (int)(r.gingerbread * rate), (int)(r.hat*rate));
	}
	/// <summary>
	/// Same truncation as the double version.
	/// </summary>
	public static ChrisResource operator *(ChrisResource r, float rate){
		return new ChrisResource((int)(r.snow * rate), (int)(r.tree * rate), (int)(r.gingerbread * rate), (int)(r.hat*rate));
	}
}
