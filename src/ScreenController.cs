/*
 * Keeps the main camera's orthographic size and vertical position fitted to the current screen and
 * game mode. The constructor caches the camera, subscribes its own handler to ChangedOrientation,
 * and starts CheckResize as a coroutine on the scene's Init object, because this class is not a
 * MonoBehaviour and cannot run coroutines itself. CheckResize polls Screen.width and Screen.height
 * once per frame and raises ChangedOrientation whenever the size changes. The handler calls
 * SetSizeCamera, which picks a SizeAndPositionCamera for the mode and exact resolution, and then
 * ConfigureCamera, which applies it; that order matters because ConfigureCamera reads the
 * sizeCamera field that SetSizeCamera writes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Collections;
using System;

public class ScreenController
{
    /// <summary>
    /// Looked up once by the "MainCamera" tag in the constructor and reused for every later
    /// adjustment.
    /// </summary>
    private Camera camera;
    /// <summary>
    /// Set by CheckResize from the last seen size: Portrait when height exceeds width, otherwise
    /// LandscapeLeft, so a square screen counts as landscape here.
    /// </summary>
    public ScreenOrientation currentOrientation;
    /// <summary>
    /// Hosts the CheckResize coroutine, so polling stops if this object is destroyed or its
    /// GameObject is deactivated.
    /// </summary>
    private Init init;
    /// <summary>
    /// Last screen size seen by CheckResize; it is updated in place rather than replaced, and it
    /// refers to the Resolution class declared below.
    /// </summary>
    private Resolution currentResolution;

    /// <summary>
    /// Raised on every change of screen size, not only when orientation flips: going from 1920x1080
    /// to 1280x720 raises it with LandscapeLeft both times.
    /// </summary>
    public event EventHandler<EventOrientation> ChangedOrientation;

    /// <summary>
    /// Layout chosen by the latest SetSizeCamera call and read by ConfigureCamera; it stays null
    /// until SetSizeCamera matches a mode.
    /// </summary>
    private SizeAndPositionCamera sizeCamera;


    /// <summary>
    /// Loop condition for CheckResize; while it stays true the coroutine keeps polling every frame.
    /// </summary>
    private bool stay = true;

    public ScreenController()
    {
        camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        init = GameObject.FindObjectOfType<Init>();

        // Starting from 0 by 0 makes the first check see a difference, so the camera is configured
        // right away; the arguments are height, then width.
        currentResolution = new Resolution(0, 0);

        // Subscribed before the coroutine starts because StartCoroutine runs the body up to its
        // first yield immediately, so the first ChangedOrientation is raised inside this
        // constructor; handlers added by callers after construction miss that first event.
        ChangedOrientation += (o, e) =>
        {
            SetSizeCamera();
            ConfigureCamera();
        };

        init.StartCoroutine(CheckResize());
    }

    /// <summary>
    /// Each frame, compares the cached size with the live screen size and, on a mismatch, stores
    /// the new size, recomputes currentOrientation and raises ChangedOrientation.
    /// </summary>
    IEnumerator CheckResize()
    {
        while (stay)
        {

            if (currentResolution.width != Screen.width || currentResolution.height != Screen.height)
            {
                currentResolution.width = Screen.width;
                currentResolution.height = Screen.height;
                // Strictly greater: 1080 wide by 2220 high gives Portrait, while 1000 by 1000
                // gives LandscapeLeft.
                currentOrientation = currentResolution.height > currentResolution.width ? ScreenOrientation.Portrait : ScreenOrientation.LandscapeLeft;
                // The null check keeps the raise from throwing when no handler is attached, though
                // the constructor always adds one.
                if (ChangedOrientation != null)
                {
                    ChangedOrientation(this, new EventOrientation(currentOrientation));
                }
            }
            // Yielding null resumes the loop on the next frame, so a size change is picked up
            // within one frame.
            yield return null;
        }


    }

    /// <summary>
    /// Chooses sizeCamera for GlobalSettings.currentModeType: each case first sets a default with
    /// both sizes and Y at 0, then replaces it if the screen matches one of the listed width and
    /// height pairs exactly. The pairs within each case are distinct, so at most one replacement
    /// applies. A mode with no case leaves sizeCamera as it was.
    /// </summary>
    void SetSizeCamera()
    {
        switch(GlobalSettings.currentModeType)
        {
            case TypePile.ModeType.Klondike:
                // Fallback for any unlisted resolution; for example, 720 by 1280 in portrait gets
                // size 5.0 at Y 0.
                sizeCamera = new SizeAndPositionCamera() { sizePortrait = 5.0f, sizeLandscape = 3.30f, cameraPositionY = 0f };

                // Portrait overrides set only sizePortrait, leaving sizeLandscape at the float
                // default 0; ConfigureCamera picks sizePortrait whenever height is at least width,
                // which holds for every portrait pair listed.
                if (Screen.width == 1080 && Screen.height == 2220)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizePortrait = 5.8f, cameraPositionY = -0.6f };
                }
                if (Screen.width == 1440 && Screen.height == 2960)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizePortrait = 5.8f, cameraPositionY = -0.5f };
                }
                if (Screen.width == 1440 && Screen.height == 2880)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizePortrait = 5.7f, cameraPositionY = -0.5f };
                }

                // Landscape overrides set only sizeLandscape, so sizePortrait becomes 0; every
                // pair from here on is wider than tall, so ConfigureCamera reads sizeLandscape for
                // them. Example: 1920 by 1080 ends with orthographic size 2.8 and camera Y 0.
                if (Screen.width == 2960 && Screen.height == 1440)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 2.6f, cameraPositionY = 0f };
                }
                if (Screen.width == 2880 && Screen.height == 1440)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 2.7f, cameraPositionY = 0f };
                }
                if (Screen.width == 2560 && Screen.height == 1440)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 2.8f, cameraPositionY = 0f };
                }


                if (Screen.width == 2220 && Screen.height == 1080)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 2.6f, cameraPositionY = 0.1f };
                }
                if (Screen.width == 1920 && Screen.height == 1080)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 2.8f, cameraPositionY = 0f };
                }
                if (Screen.width == 1812 && Screen.height == 1080)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3f, cameraPositionY = -0.2f };
                }
                if (Screen.width == 1776 && Screen.height == 1080)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.1f, cameraPositionY = -0.2f };
                }
                if (Screen.width == 1440 && Screen.height == 810)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 2.8f, cameraPositionY = 0f };
                }
                if (Screen.width == 1280 && Screen.height == 800)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.1f, cameraPositionY = -0.2f };
                }
                if (Screen.width == 1280 && Screen.height == 720)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 2.8f, cameraPositionY = 0f };
                }
                if (Screen.width == 1184 && Screen.height == 720)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.1f, cameraPositionY = -0.2f };
                }
                if (Screen.width == 1024 && Screen.height == 600)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 2.9f, cameraPositionY = -0.1f };
                }
                if (Screen.width == 960 && Screen.height == 540)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 2.8f, cameraPositionY = 0f };
                }
                if (Screen.width == 894 && Screen.height == 559)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.2f, cameraPositionY = -0.3f };
                }
                if (Screen.width == 854 && Screen.height == 480)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 2.8f, cameraPositionY = -0.1f };
                }
                if (Screen.width == 839 && Screen.height == 559)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.3f, cameraPositionY = -0.5f };
                }
                if (Screen.width == 800 && Screen.height == 480)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.0f, cameraPositionY = -0.2f };
                }
                if (Screen.width == 480 && Screen.height == 320)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.35f, cameraPositionY = -0.5f };
                }

                break;
            // FreeCell uses the same resolution list with larger sizes than Klondike; a larger
            // orthographic size shows more world height. Example: at 1920 by 1080, size 3.0 and Y
            // 0.1 are applied.
            case TypePile.ModeType.FreeCell:
                sizeCamera = new SizeAndPositionCamera() { sizePortrait = 6.0f, sizeLandscape = 3.30f, cameraPositionY = 0f };
                if (Screen.width == 1080 && Screen.height == 2220)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizePortrait = 6.8f, cameraPositionY = -0.6f };
                }
                if (Screen.width == 1440 && Screen.height == 2960)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizePortrait = 6.8f, cameraPositionY = -0.5f };
                }
                if (Screen.width == 1440 && Screen.height == 2880)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizePortrait = 6.7f, cameraPositionY = -0.5f };
                }

                if (Screen.width == 2960 && Screen.height == 1440)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 2.8f, cameraPositionY = 0.3f };
                }
                if (Screen.width == 2880 && Screen.height == 1440)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 2.9f, cameraPositionY = 0.2f };
                }
                if (Screen.width == 2560 && Screen.height == 1440)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.0f, cameraPositionY = 0.1f };
                }


                if (Screen.width == 2220 && Screen.height == 1080)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 2.8f, cameraPositionY = 0.3f };
                }
                if (Screen.width == 1920 && Screen.height == 1080)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.0f, cameraPositionY = 0.1f };
                }
                if (Screen.width == 1812 && Screen.height == 1080)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.2f, cameraPositionY = 0.1f };
                }
                if (Screen.width == 1776 && Screen.height == 1080)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.3f, cameraPositionY = -0.0f };
                }
                if (Screen.width == 1440 && Screen.height == 810)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.0f, cameraPositionY = 0.1f };
                }
                if (Screen.width == 1280 && Screen.height == 800)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.3f, cameraPositionY = -0.0f };
                }
                if (Screen.width == 1280 && Screen.height == 720)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.0f, cameraPositionY = 0.1f };
                }
                if (Screen.width == 1184 && Screen.height == 720)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.3f, cameraPositionY = -0.0f };
                }
                if (Screen.width == 1024 && Screen.height == 600)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.1f, cameraPositionY = 0.1f };
                }
                if (Screen.width == 960 && Screen.height == 540)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.0f, cameraPositionY = 0.1f };
                }
                if (Screen.width == 894 && Screen.height == 559)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.4f, cameraPositionY = -0.1f };
                }
                if (Screen.width == 854 && Screen.height == 480)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.0f, cameraPositionY = 0.1f };
                }
                if (Screen.width == 839 && Screen.height == 559)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.5f, cameraPositionY = -0.3f };
                }
                if (Screen.width == 800 && Screen.height == 480)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.2f, cameraPositionY = -0.0f };
                }
                if (Screen.width == 480 && Screen.height == 320)
                {
                    sizeCamera = new SizeAndPositionCamera() {sizeLandscape = 3.5f, cameraPositionY = -0.3f};
                }
                break;
            // Spider has the largest portrait sizes of the three modes (7.2 by default, up to 8.2
            // on the tallest listed screens); its landscape sizes equal FreeCell's, while its
            // landscape Y offsets are equal or 0.1 higher.
            case TypePile.ModeType.Spider:
                sizeCamera = new SizeAndPositionCamera() { sizePortrait = 7.2f, sizeLandscape = 3.30f, cameraPositionY = 0f };
                if (Screen.width == 1080 && Screen.height == 2220)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizePortrait = 8.2f, cameraPositionY = -0.6f };
                }
                if (Screen.width == 1440 && Screen.height == 2960)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizePortrait = 8.2f, cameraPositionY = -0.5f };
                }
                if (Screen.width == 1440 && Screen.height == 2880)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizePortrait = 8.1f, cameraPositionY = -0.5f };
                }

                if (Screen.width == 2960 && Screen.height == 1440)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 2.8f, cameraPositionY = 0.4f };
                }
                if (Screen.width == 2880 && Screen.height == 1440)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 2.9f, cameraPositionY = 0.3f };
                }
                if (Screen.width == 2560 && Screen.height == 1440)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.0f, cameraPositionY = 0.2f };
                }


                if (Screen.width == 2220 && Screen.height == 1080)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 2.8f, cameraPositionY = 0.4f };
                }
                if (Screen.width == 1920 && Screen.height == 1080)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.0f, cameraPositionY = 0.2f };
                }
                if (Screen.width == 1812 && Screen.height == 1080)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.2f, cameraPositionY = 0.2f };
                }
                if (Screen.width == 1776 && Screen.height == 1080)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.3f, cameraPositionY = 0.0f };
                }
                if (Screen.width == 1440 && Screen.height == 810)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.0f, cameraPositionY = 0.2f };
                }
                if (Screen.width == 1280 && Screen.height == 800)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.3f, cameraPositionY = 0.0f };
                }
                if (Screen.width == 1280 && Screen.height == 720)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.0f, cameraPositionY = 0.2f };
                }
                if (Screen.width == 1184 && Screen.height == 720)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.3f, cameraPositionY = 0.0f };
                }
                if (Screen.width == 1024 && Screen.height == 600)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.1f, cameraPositionY = 0.2f };
                }
                if (Screen.width == 960 && Screen.height == 540)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.0f, cameraPositionY = 0.2f };
                }
                if (Screen.width == 894 && Screen.height == 559)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.4f, cameraPositionY = 0.0f };
                }
                if (Screen.width == 854 && Screen.height == 480)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.0f, cameraPositionY = 0.2f };
                }
                if (Screen.width == 839 && Screen.height == 559)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.5f, cameraPositionY = -0.2f };
                }
                if (Screen.width == 800 && Screen.height == 480)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.2f, cameraPositionY = 0.0f };
                }

                if (Screen.width == 480 && Screen.height == 320)
                {
                    sizeCamera = new SizeAndPositionCamera() { sizeLandscape = 3.5f, cameraPositionY = -0.2f };
                }
                break;
        }
    }

    /// <summary>
    /// Applies sizeCamera using the live Screen size rather than currentOrientation, so a square
    /// screen takes sizePortrait here even though CheckResize reports LandscapeLeft.
    /// </summary>
    void ConfigureCamera()
    {
        //The new camera size
        camera.orthographicSize = Screen.height >= Screen.width ? sizeCamera.sizePortrait : sizeCamera.sizeLandscape;
        // Only Y comes from sizeCamera; X is kept and Z is fixed at -10.
        camera.transform.position = new Vector3(camera.transform.position.x, sizeCamera.cameraPositionY, -10);
    }
}

/// <summary>
/// Plain holder for one layout; any property not set in an initializer reads 0.
/// </summary>
class SizeAndPositionCamera
{
    public float sizePortrait { get; set; }
    public float sizeLandscape { get; set; }
    public float cameraPositionY { get; set; }
}

/// <summary>
/// Mutable size pair used by CheckResize; declared in the global namespace, it takes precedence
/// over UnityEngine.Resolution for unqualified uses in this file.
/// </summary>
class Resolution
{
    public int height;
    public int width;

    /// <summary>
    /// Parameters are height first, then width.
    /// </summary>
    public Resolution(int height, int width)
    {
        this.height = height;
        this.width = width;
    }
}
