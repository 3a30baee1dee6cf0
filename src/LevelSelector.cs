/*
 * Controls one level selector in a 3D menu. Its outline, struts, glass, shadow-mesh label and
 * stars fade together through Alpha, and it can be placed by world height and local y rotation.
 * Setup makes per-instance materials and records their starting alphas, which fading then scales.
 * The main selector also pulses its glass while fully visible.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class LevelSelector: MonoBehaviour
{
    public Renderer outlineRenderer, struts, glassRenderer; 	
    public CanvasGroup canvasGroup;        
    public NumberRenderer levelLabel;
    public Material shadowMeshMaterial;
    public StarMesh[] stars;
    public bool isMainSelector;
    private Material outlineMaterial, glassMaterial; 	
    private float outlineStartAlpha, glassStartAlpha, shadowMeshStartAlpha;
    private Color outlineColor, glassColor, shadowMeshColor;
    private Transform TR;
    private GameObject GO;
    private bool setuped = false;
    public int isOnTopState = -1;
    
    float currAlpha = -1;

    Tween faderTween;
  
    void Awake()
    {
        Setup();
    }

    public void Setup()
    {
        // Only the first call does the work, so later calls, including the one from Awake, do
        // nothing.
        if (setuped) return;
        
        GO = gameObject;
        TR = transform;

        // A copy, so fading this selector's label and stars leaves other users of the material
        // unchanged.
        Material mat = UnityEngine.GameObject.Instantiate(shadowMeshMaterial);    
        shadowMeshMaterial = mat;
        
        levelLabel.SetMaterial(shadowMeshMaterial);
        
        for (int i = 0, count = stars.Length; i < count; i++)
        {
           stars[i].SetMaterial(shadowMeshMaterial);
        }
        
        outlineMaterial = outlineRenderer.material;
        // The struts share the outline material instance, so they fade with it.
        struts.material = outlineMaterial;
        outlineColor = outlineMaterial.color;
        outlineStartAlpha = outlineColor.a;
        
        glassMaterial = glassRenderer.material;   
        glassColor = glassMaterial.color;
        glassStartAlpha = glassColor.a;
        
        shadowMeshColor = shadowMeshMaterial.color;
        shadowMeshStartAlpha = shadowMeshColor.a;

        setuped = true;
    }
    
    void Start()
    {
        // A selector whose Alpha was never set starts hidden at 0. One already set keeps its
        // value, because assigning an equal value does nothing.
        Alpha = currAlpha == - 1 ? 0 : currAlpha;
    }
    
    private void StartFader()
    {
        // Loops without end, fading the glass to 0.5 alpha and back each second, until Alpha drops
        // below 1.
        faderTween = glassMaterial.DOFade(0.5f, 1f).SetLoops(-1, LoopType.Yoyo);
    }
    
    public float yPosition
    {
        set
        {
            Vector3 pos = TR.position;
            pos.y = value;
            TR.position = pos;
        }
        get
        {
            return TR.position.y;
        }
    }
    
    public float yRotation
    {
        set
        {
            Vector3 rot = TR.localEulerAngles;
            rot.y = value;
            TR.localEulerAngles = rot;
        }
        get
        {
            return TR.localEulerAngles.y;
        }
    }
    
    
    public float Alpha
    {
        set
        {
            bool change = (value != currAlpha);
            if (change)
            {
                currAlpha = value;
                
                if (currAlpha < 1 && faderTween != null)
                {
                    faderTween.Kill();
                    faderTween = null;
                }
                
                // Each part scales its own starting alpha: a glass start of 0.6 at Alpha 0.5
                // becomes 0.3.
                float alpha = outlineStartAlpha * this.currAlpha;
                outlineColor.a = alpha;
                outlineMaterial.color = outlineColor;            
                
                alpha = glassStartAlpha * this.currAlpha;
                glassColor.a = alpha;
                glassMaterial.color = glassColor;
                
                alpha = shadowMeshStartAlpha * this.currAlpha;
                shadowMeshColor.a = alpha;
                shadowMeshMaterial.color = shadowMeshColor;

                canvasGroup.alpha = this.currAlpha;

                // At 0 the object is deactivated. The pulse starts only while the object is active
                // and the alpha is exactly 1.
                GO.SetActive((currAlpha > 0));

                if (isMainSelector && currAlpha == 1 && GO.activeInHierarchy && faderTween == null)
                {
                    StartFader();
                }
            }
            
        }
        get
        {
            // The -1 value that means never set reads as 0.
            return currAlpha == -1 ? 0 : currAlpha;
        }
    }
    
    public void SetChapterAndLevel(int chapter, int level)
    {
        string str = string.Empty;
        
        if (LevelPackManager.isDefaultLevels) {
            // Inputs are zero-based: chapter 0, level 4 shows 1-5 for default levels and just 5
            // otherwise.
            str = (chapter + 1) + "-" + (level + 1);
        } else {
            str = (level + 1).ToString();
        }
        
        this.levelLabel.SetText(str);
    }
    
    public int Index
    {
        set
        {
            levelLabel.Number = value + 1;
        }
    }
    
    public int Stars
    {
        set
        {   
            for (int i = 0, count = stars.Length; i < count; i++)
            {
                // The first value stars are filled, such as 2 of 3. A value at or above the array
                // length fills all of them, and zero or less fills none.
                if (i < value)
                {
                    stars[i].isFull = true;
                } 
                else 
                {
                    stars[i].isFull = false;
                }
            }
       
        }
    }
}
